/*
 * Marks a level as beaten when anything collides with this object. It saves the levelBeat flag as
 * 1, hides the player and shows the end screen with a congratulation message.
 */
using UnityEngine;

public class OnLevelFinish : MonoBehaviour
{
    [SerializeField] private string levelBeat;
    private PlayerControl player;
    private PauseCanvasController pauseCanvas;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerControl>();
        pauseCanvas = FindObjectOfType<PauseCanvasController>();
    }

    void OnCollisionEnter2D()
    {
        PlayerPrefs.SetInt(levelBeat, 1);
        player.gameObject.SetActive(false);
        pauseCanvas.OnPlayerDeath("Congrats!");
    }
}
