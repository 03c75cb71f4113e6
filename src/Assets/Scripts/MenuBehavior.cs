/*
 * Runs the main menu by switching between cameras, keeping one active and its index in
 * currentCamera, while showing the saved coin count each frame. Index 0 is the menu, 6
 * customization and 7 credits. Indices 1 to 5 form a range that Play enters at 1 and that
 * NextLevel and PreviousLevel step through, so the array needs at least eight entries.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MenuBehavior : MonoBehaviour
{
    [SerializeField] private Camera[] cameras;
    [SerializeField] private Text coinText;
    private int currentCamera;

    // Start is called before the first frame update
    void Start()
    {
        
        // Disables every camera first, so only the first one is left active whatever the scene had
        // enabled.
        foreach (Camera c in cameras) {
            c.gameObject.SetActive(false);
        }
        cameras[0].gameObject.SetActive(true);
        currentCamera = 0;
    }

    void Update() 
    {
        //display coin amount
        int coins = PlayerPrefs.GetInt("playerCoins");
        // Rewritten every frame, so coins spent or earned elsewhere show up without any
        // notification.
        coinText.text = coins + "";
    }

    public void Play() {
        cameras[currentCamera].gameObject.SetActive(false);
        cameras[1].gameObject.SetActive(true);
        currentCamera = 1;
    }

    public void Customize() {
        cameras[currentCamera].gameObject.SetActive(false);
        cameras[6].gameObject.SetActive(true);
        currentCamera = 6;
    }

    public void Credits() {
        cameras[currentCamera].gameObject.SetActive(false);
        cameras[7].gameObject.SetActive(true);
        currentCamera = 7;
    }

    public void Menu() {
        cameras[currentCamera].gameObject.SetActive(false);
        cameras[0].gameObject.SetActive(true);
        currentCamera = 0;
    }

    public void NextLevel() {
        // The upper bound 5 keeps forward paging inside the level range.
        if (currentCamera < 5) {
            cameras[currentCamera].gameObject.SetActive(false);
            currentCamera++;
            cameras[currentCamera].gameObject.SetActive(true);
        }
    }
    
    public void PreviousLevel() {
        // The lower bound 1 keeps backward paging off the menu camera; from 0 this does nothing.
        if (currentCamera > 1) {
            cameras[currentCamera].gameObject.SetActive(false);
            currentCamera--;
            cameras[currentCamera].gameObject.SetActive(true);
        }
    }
    
    public Camera GetCamera() {
        return cameras[currentCamera];
    }
}
