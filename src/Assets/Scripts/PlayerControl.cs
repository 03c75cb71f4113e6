/*
 * Controls the player's aim-and-launch loop, with click acting as a state. At 0 the aim arrow
 * swings, at 1 the power mask pulses, and at 2 the player launches with the chosen angle and force
 * before waiting at 3 and then 4. Mouse releases advance the state only while the body is at rest.
 * Once resting at 4, a new aim begins. Each frame also applies the saved skin, while Death and
 * PauseMovement hand off to the pause canvas.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    [SerializeField] private Transform arrowPivot;
    [SerializeField] private Transform arrowMask;
    [SerializeField] private float additionalForce;
    [SerializeField] private bool useScore;
    [SerializeField] private Sprite[] playerBase;
    [SerializeField] private Sprite[] playerEyes;
    [SerializeField] private Sprite[] playerMouth;
    private float frame;
    private float maskFrame;
    private int click;
    private float angle;
    private float force;
    private float xVel;
    private float yVel;
    private PauseCanvasController pauseCanvas;
    private bool ignoreClicks;
    private int savedClick;
    public bool staticPlayer;

    // Start is called before the first frame update
    void Start()
    {
        pauseCanvas = FindObjectOfType<PauseCanvasController>();
        // Starting at 4 lets the rest check begin aiming on the first frame the body is still.
        click=4;
        maskFrame = -1.2f;
    }

    // Update is called once per frame
    void Update()
    {
        // Skin indices are reread from saved preferences every frame, so each saved index must lie
        // within its matching sprite array.
        gameObject.transform.Find("playerBase").GetComponent<SpriteRenderer>().sprite = playerBase[PlayerPrefs.GetInt("playerColor", 0)];
        gameObject.transform.Find("playerEyesBasic").GetComponent<SpriteRenderer>().sprite = playerEyes[PlayerPrefs.GetInt("playerEyes", 0)];
        gameObject.transform.Find("playerMouthBasic").GetComponent<SpriteRenderer>().sprite = playerMouth[PlayerPrefs.GetInt("playerMouth", 0)];
        // A static player only shows the skin and skips physics, input and death checks.
        if (staticPlayer) {
            return;
        }

        if (gameObject.transform.position.y < -6) {
            Death();
        }
        // Values above 4 restart at 0, but while clicks are ignored the next step forces 5 again;
        // 5 matches no case, so the state stays frozen.
        if (click>4) {
            click=0;
        }

        if (ignoreClicks) {
            click = 5;
        }
        
        Vector2 vel = gameObject.GetComponent<Rigidbody2D>().velocity;
        xVel = vel.x;
        yVel = vel.y;
        switch(click) {
                case 0:
                    angle = MoveArrow();
                    break;
                case 1:
                    force = AddArrowForce();
                    break;
                case 2:
                    MovePlayer();
                    // Steps to 3 at once so the launch runs for one frame; AddClick raises it to 4
                    // half a second later.
                    click++;
                    break;
            }
            // Only at 4 with the body fully still does a new aim start: the arrow reappears and
            // the power mask rewinds.
            if (xVel == 0 && yVel == 0 && click == 4) {
                click = 0;
                maskFrame = -1.2f;
                arrowMask.transform.localPosition = new Vector3(-2.5f, 0, 0);
                arrowPivot.gameObject.SetActive(true);
            }

        if (Input.GetMouseButtonUp(0)) {
            // Releases count only at rest: from 0 a release locks the angle, and from 1 it locks
            // the force.
            if (xVel == 0 && yVel == 0 && !ignoreClicks) {
                click ++;
            }
        }
    }

    private float MoveArrow() {
        // Maps the sine to 0–90 degrees: -1 gives 0 (flat right) and 1 gives 90 (straight up).
        float zRot = (Mathf.Sin( frame ) + 1) * 45;
        arrowPivot.rotation = Quaternion.Euler(new Vector3(0, 0, zRot));
        frame += 0.05f;
        return zRot;
    }

    private float AddArrowForce() {
        // Mask x swings between -2.5 and 0, so force runs from 0 to 2.5 times additionalForce;
        // maskFrame = -1.2 gives about -2.415, a force near 0.085 times additionalForce.
        float maskXPos = Mathf.Sin( maskFrame ) * 1.25f - 1.25f;
        arrowMask.transform.localPosition = new Vector3(maskXPos, 0, 0);
        maskFrame += 0.08f;
        return (maskXPos + 2.5f) * additionalForce;
    }
    
    private void MovePlayer() {
        arrowPivot.gameObject.SetActive(false);
        Vector3 direction = (Quaternion.Euler( 0f ,0f, angle ) * Vector2.right);
        gameObject.GetComponent<Rigidbody2D>().AddForce(direction * force);
        Invoke("AddClick", 0.5f);
    }
    private void AddClick() {
        click ++;
    }

    public void Death() {
        gameObject.SetActive(false);
        string winningText = "TRY AGAIN?";
        if (useScore) {
            // Each full 10 units of x earns one coin; for example, x = 57.9 gives a score of 57
            // and 5 coins.
            int score = Mathf.FloorToInt(gameObject.transform.position.x);
            int currencyAccumulated = Mathf.FloorToInt(score/10);

            winningText = "SCORE: " + score;

            int currentCurrency = PlayerPrefs.GetInt("playerCoins");
            PlayerPrefs.SetInt("playerCoins", currentCurrency + currencyAccumulated);
        }
        pauseCanvas.OnPlayerDeath(winningText);
    }

    public void PauseMovement(bool toggle) {
        if (toggle) {
            // A pause during or just after launch saves 4, so on resume the player waits for rest
            // and starts a fresh aim instead of repeating the launch.
            savedClick = (click == 3 || click == 2)
                ? 4
                : click;
        } else {
            Invoke("ResumeClick", 0.1f);
        }
        ignoreClicks = toggle;
        // With simulation off, the body stops moving while paused.
        gameObject.GetComponent<Rigidbody2D>().simulated = !toggle;
    }

    private void ResumeClick() {
        click = savedClick;
        // Rewinds the power mask so a restored power phase starts from its low end.
        maskFrame = -1.2f;
    }
}
