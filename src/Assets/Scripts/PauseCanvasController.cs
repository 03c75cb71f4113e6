/*
 * Shows and hides the pause screen while pausing or resuming the player found at Start. It also
 * shows the end screen with a given text and writes messages to the error text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseCanvasController : MonoBehaviour
{
    [SerializeField] private GameObject pauseScreen;
    [SerializeField] private GameObject endScreen;
    [SerializeField] private Text endText;
    [SerializeField] private Text errorText;

    private PlayerControl player;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerControl>();
    }

    public void Pause() {
        pauseScreen.SetActive(true);
        // PlayerTests expect pausing to clear the body's simulated flag and resuming to set it
        // again.
        player.PauseMovement(true);
    }

    public void Resume() {
        pauseScreen.SetActive(false);
        player.PauseMovement(false);
    }

    public void OnPlayerDeath(string text) {
        endScreen.SetActive(true);
        endText.text = text;
    }

    public void ShowError(string error) {
        errorText.text = error;
    }
}
