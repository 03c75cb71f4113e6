// Plays one short fixed session of the game, doing the engine's part through the stand-in in stubs/UnityEngine:
// it builds each scene that is loaded, runs frames, gives mouse-ups, and lands the player in place of the physics.
using static System.Console;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Holds the build index of the scene built last; starting at -1 makes the first call to Frames
// build whichever scene is active, which is 0 at the start.
int built = -1;
void Frames(int count, bool mouseUpAtEnd = false)
{
    for (int i = 1; i <= count; i++)
    {
        // Checked before every frame, so a scene loaded by a script (PlayLevel) or by the
        // LoadScene call below is built once, before its scripts get their first Start.
        if (SceneManager.GetActiveScene().buildIndex != built) Scenes.Build(built = SceneManager.GetActiveScene().buildIndex);
        // Only the last of the frames gets a mouse-up, so Frames(4, true) means three plain frames
        // and then a click.
        Engine.RunFrame(mouseUpAtEnd && i == count);
    }
}
string Shown(string text) => Scenes.Find<Text>(text).text;

// One frame runs the menu scripts' Start, so the coin text has been filled before it is printed.
Frames(1);
WriteLine("Menu: coins " + Shown("coinText"));
Scenes.Find<CustomizationUnlocking>("eyesBig").ChooseCusomization();
WriteLine("Buy the big eyes: " + Shown("errorText"));
Scenes.Find<InfiniteLock>("level2").PlayLevel();
WriteLine("Play level 2: " + Shown("errorText"));
Scenes.Find<InfiniteLock>("level1").PlayLevel();
// PlayLevel has switched the active scene to 1; this frame builds the level and starts its
// scripts.
Frames(1);
WriteLine("Play level 1: scene " + SceneManager.GetActiveScene().buildIndex + " loaded");

var player = Object.FindObjectOfType<PlayerControl>();
var body = player.GetComponent<Rigidbody2D>();
var pivot = player.transform.Find("arrowPivot");
string Platforms()
{
    // Each laid platform has one end piece, so counting objects named endPiece… counts platforms.
    var ends = Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.name.StartsWith("endPiece")).ToList();
    return $"{ends.Count} platforms, the furthest ending at x {ends.Max(t => t.position.x):F1}";
}
WriteLine("Laid: " + Platforms());
foreach (int aimFrames in new[] { 4, 70 })
{
    // The first round clicks after 4 frames and the second after 70, so the swinging arrow is
    // fixed at two different angles.
    Frames(aimFrames, true);
    var aim = pivot.rotation * Vector2.right;
    WriteLine($"Shot: angle fixed, the arrow points ({aim.x:F2}, {aim.y:F2})");
    Frames(35, true);
    WriteLine($"  force fixed, the power mask at {pivot.Find("arrowMask").localPosition.x:F2}");
    Frames(1);
    WriteLine($"  launched at ({body.velocity.x:F1}, {body.velocity.y:F1}); arrow shown: {pivot.gameObject.activeSelf}");
    // Moves the player ahead by the launch's x velocity and stops the body, landing it as physics
    // would.
    player.transform.position += new Vector3(body.velocity.x, 0);
    body.velocity = new Vector2(0, 0);
    // 31 frames at 60 per second.
    Frames(Engine.FramesPerSecond / 2 + 1);
    WriteLine($"  landed at x {player.transform.position.x:F1}; arrow back: {pivot.gameObject.activeSelf}; laid: {Platforms()}");
}

var canvas = Scenes.Find<PauseCanvasController>("canvas");
canvas.Pause();
Frames(10, true);
WriteLine($"Pause: pause screen shown: {Scenes.PauseScreen.activeSelf}; body simulated: {body.simulated}");
canvas.Resume();
Frames(10);
WriteLine($"Resume: pause screen shown: {Scenes.PauseScreen.activeSelf}; body simulated: {body.simulated}");

// A height of -7 is below the level; the run ends on the next frame and pays coins.
player.transform.position = new Vector3(player.transform.position.x, -7);
Frames(1);
WriteLine($"Fall: \"{Scenes.EndScreen.transform.Find("endText").GetComponent<Text>().text}\"; coins paid: {PlayerPrefs.GetInt("playerCoins")}");

SceneManager.LoadScene(0);
Frames(1);
WriteLine("Menu: coins " + Shown("coinText"));
Scenes.Find<CustomizationUnlocking>("eyesBig").ChooseCusomization();
Frames(1);
// The preview's eyes sprite shows which look was chosen after the purchase.
WriteLine($"Buy the big eyes: coins {Shown("coinText")}; the preview's eyes: " +
    Object.FindObjectOfType<PlayerControl>().transform.Find("playerEyesBasic").GetComponent<SpriteRenderer>().sprite.name);
