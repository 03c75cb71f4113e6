using UnityEngine;

public class OnLevelFinish : MonoBehaviour
{
    [SerializeField] private string levelBeat;
    private PlayerControl player;
    private PauseCanvasController p;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerControl>();
        p = FindObjectOfType<PauseCanvasController>();
    }

    void OnCollisionEnter2D()
    {
        PlayerPrefs.SetInt(levelBeat, 1);
        player.gameObject.SetActive(false);
        p.OnPlayerDeath("Congrats!");
    }
}
