using UnityEngine;

public class DeathTouch : MonoBehaviour
{
    private PlayerControl player;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerControl>();
    }

    /// <summary>
    /// Any 2D collision with this object kills the player, whatever the other collider is.
    /// </summary>
    void OnCollisionEnter2D(Collision2D col){
        player.Death();
    }
}
