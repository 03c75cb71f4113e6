/*
 * Gates a level-select map. At start it shows the unlocked sprite when the saved flag named by
 * beatLevel is 1, or when the target scene index is 1, and the locked sprite otherwise. PlayLevel
 * then loads the scene or shows errorText, depending on which sprite is displayed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class InfiniteLock : MonoBehaviour
{
    [SerializeField] private Sprite lockedMap;
    [SerializeField] private Sprite unlockedMap;
    [SerializeField] private string beatLevel;
    [SerializeField] private string errorText;
    [SerializeField] private int loadLevel;

    private PauseCanvasController pauseCanvas;
    // Start is called before the first frame update
    void Start()
    {
        pauseCanvas = FindObjectOfType<PauseCanvasController>();
        if (PlayerPrefs.GetInt(beatLevel, 0) == 1  || loadLevel == 1) {
            this.gameObject.GetComponent<Image>().sprite = unlockedMap;
        } else {
            this.gameObject.GetComponent<Image>().sprite = lockedMap;
        }
    }

    public void PlayLevel() {
        if (this.gameObject.GetComponent<Image>().sprite == unlockedMap) {
            SceneManager.LoadScene(loadLevel);
        } else {
            pauseCanvas.ShowError(errorText);
        }
    }
}
