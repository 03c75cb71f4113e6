/*
 * Drives one customization button. Each frame it shows a locked or unlocked sprite, based on a
 * saved flag keyed by the object's name. On selection it either buys the item from the saved coin
 * total or, if the item is already owned, equips it by writing its index under the body-part key.
 */
using UnityEngine;
using UnityEngine.UI;
public class CustomizationUnlocking : MonoBehaviour
{
    [SerializeField] private int cost;
    [SerializeField] private int playerPrefIndex;
    [SerializeField] private Sprite locked;
    [SerializeField] private Sprite unlocked;
    [SerializeField] private string playerPrefBodyPart;
    [SerializeField] private bool defaultUnlocked;

    private PauseCanvasController pauseCanvas;

    // Start is called before the first frame update
    void Start()
    {
        pauseCanvas = FindObjectOfType<PauseCanvasController>();
    }

    // Update is called once per frame
    void Update()
    {
       // A missing key reads as 0, so items never bought show locked unless defaultUnlocked is
       // set.
       if (PlayerPrefs.GetInt(this.gameObject.name) == 1 || defaultUnlocked) {
           this.gameObject.GetComponent<Image>().sprite = unlocked;
       } else {
           this.gameObject.GetComponent<Image>().sprite = locked;
       }
    }

    public void ChooseCusomization() {
        int condition = PlayerPrefs.GetInt(this.gameObject.name, 0);
        if (condition == 0) {
            int currentCoins = PlayerPrefs.GetInt("playerCoins");
            if (currentCoins >= cost) {
                // Coins, the owned flag and the equipped index are written together, so one
                // purchase both unlocks the item and selects it.
                PlayerPrefs.SetInt("playerCoins", currentCoins-cost);
                PlayerPrefs.SetInt(this.gameObject.name, 1);
                PlayerPrefs.SetInt(playerPrefBodyPart, playerPrefIndex);
            } else {
                // Example: a cost of 50 with 30 coins reports 20 more needed, and nothing is saved
                // on this path.
                int left = cost - currentCoins;
                pauseCanvas.ShowError("Not enough coins! You need " + left + " more coins.");
            }
        } else {
            PlayerPrefs.SetInt(playerPrefBodyPart, playerPrefIndex);
        }
    }
}
