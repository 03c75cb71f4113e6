// The engine's part of the example: the game's two scenes, built in code as the Unity editor would hold them.
// Art is blank placeholders: Sprite objects with a name.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// A single AudioClip object is shared by every build of both scenes. The clip on an
    /// AudioSource and the one given to a MusicController are therefore the same object, even when
    /// they were built in different scenes.
    /// </summary>
    static readonly AudioClip theme = new AudioClip { name = "theme" };

    public static void Build(int index)
    {
        // Any index other than 0 builds the level scene.
        if (index == 0) Menu(); else Level();
    }

    // Scene 0: menu screens, coins, the shop, level select, and the look preview.
    public static void Menu()
    {
        // Eight cameras named camera0 to camera7, created in order. MenuTests relies on that
        // order: 0 is the menu, 1–5 are the levels, 6 is customize and 7 is credits.
        var cameras = Enumerable.Range(0, 8).Select(i => Add<Camera>("camera" + i)).ToArray();
        Add<MenuBehavior>("menu").Set("cameras", cameras).Set("coinText", Add<Text>("coinText"));
        // The big eyes cost 5 coins. Buying them stores index 1 under playerEyes. With 7 coins, 2
        // are left.
        Add<Image>("eyesBig").gameObject.AddComponent<CustomizationUnlocking>().Set("cost", 5).Set("playerPrefIndex", 1)
            .Set("playerPrefBodyPart", "playerEyes").Set("locked", Art("locked")).Set("unlocked", Art("unlocked"));
        // Level 1 loads scene 1 and checks the key level0Beat; level 2 loads scene 2 and checks
        // level1Beat, which OnLevelFinish writes.
        Lock("level1", 1, "level0Beat");
        Lock("level2", 2, "level1Beat");
        Canvas();
        Music();
        // Only the menu's player is marked static. The tests expect this preview to stay put and
        // to have no Rigidbody2D.
        Player().staticPlayer = true;
    }

    // Any other scene: an endless level with a scored player.
    public static void Level()
    {
        // additionalForce 20 is the factor PlayerTests multiplies the power by to get the launch
        // speed.
        var player = Player().Set("useScore", true).Set("additionalForce", 20f);
        player.gameObject.AddComponent<Rigidbody2D>();
        var camera = Add<Camera>("mainCamera");
        camera.gameObject.AddComponent<CameraMovement>().Set("playerPos", player.transform).Set("useMaxDistance", false);
        camera.gameObject.AddComponent<AspectRatioControl>();
        // The two speeds are paired with the layers by position: sky 0.1, hills 0.3.
        var layers = new[] { Add<SpriteRenderer>("sky").gameObject, Add<SpriteRenderer>("hills").gameObject };
        camera.gameObject.AddComponent<BackgroundMovement>().Set("camera", camera).Set("background", layers)
            .Set("backgroundMovementSpeed", new[] { 0.1f, 0.3f });
        var prefabs = Obj("prefabs");
        // The inactive prefab parent hides its pieces from FindObjectsOfType and from the frame
        // loop. Copies made by Instantiate keep the piece's own active flag, so they are live
        // under an active parent.
        prefabs.SetActive(false);
        GameObject[] Pieces(string kind) =>
            Enumerable.Range(0, 4).Select(i => Obj(kind + i, prefabs.transform)).ToArray();
        var obstructions = Pieces("obstruction");
        foreach (var o in obstructions) o.AddComponent<DeathTouch>();
        Add<InfiniteFinal>("generator").Set("playerPos", player.transform).Set("start", Pieces("startPiece"))
            .Set("middle", Pieces("middlePiece")).Set("end", Pieces("endPiece")).Set("useObstruction", true)
            .Set("obstruction", obstructions).Set("obstructionHeight", new[] { 1f, 1f, 1f, 1f })
            .Set("parent1", Obj("platforms1").transform).Set("parent2", Obj("platforms2").transform);
        Canvas();
        Music();
    }

    static void Lock(string name, int level, string beat) =>
        Add<Image>(name).gameObject.AddComponent<InfiniteLock>().Set("loadLevel", level).Set("beatLevel", beat)
            .Set("errorText", "Beat the level before this one first!").Set("lockedMap", Art("lockedMap")).Set("unlockedMap", Art("map"));

    /// <summary>
    /// Reassigned on every build, so these always refer to the screens of the scene built last.
    /// </summary>
    public static GameObject PauseScreen, EndScreen;

    static void Canvas()
    {
        PauseScreen = Obj("pauseScreen");
        EndScreen = Obj("endScreen");
        PauseScreen.SetActive(false);
        EndScreen.SetActive(false);
        Add<PauseCanvasController>("canvas").Set("pauseScreen", PauseScreen).Set("endScreen", EndScreen)
            .Set("endText", Add<Text>("endText", EndScreen.transform)).Set("errorText", Add<Text>("errorText"));
    }

    static void Music()
    {
        Add<AudioSource>("music").clip = theme;
        Add<MusicController>("musicController").Set("audioToPlay", theme);
    }

    static PlayerControl Player()
    {
        var player = Add<PlayerControl>("player");
        // The parts are found later by these names.
        foreach (var part in new[] { "playerBase", "playerEyesBasic", "playerMouthBasic" }) Add<SpriteRenderer>(part, player.transform);
        var pivot = Obj("arrowPivot", player.transform).transform;
        // Arts gives two sprites, name0 and name1. The saved index picks one, so playerColor 1
        // wears color1.
        return player.Set("arrowPivot", pivot).Set("arrowMask", Obj("arrowMask", pivot).transform)
            .Set("playerBase", Arts("color")).Set("playerEyes", Arts("eyes")).Set("playerMouth", Arts("mouth"));
    }

    static Sprite Art(string name) => new Sprite { name = name };
    static Sprite[] Arts(string name) => new[] { Art(name + "0"), Art(name + "1") };

    public static GameObject Obj(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        // SetParent keeps the world position, so a new object starts at the origin even under a
        // moved parent.
        go.transform.SetParent(parent);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component, new() =>
        Obj(name, parent).AddComponent<T>();

    // Sets a serialized field, as Unity does from the scene.
    public static T Set<T>(this T target, string field, object value)
    {
        // Finds instance fields, public or not, on the runtime type. A misspelled name makes
        // GetField return null and the call throw. A value of the wrong type makes SetValue throw.
        // Returning the target allows calls to be chained.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        return target;
    }

    public static T Find<T>(string name) where T : Component =>
        Object.FindObjectsOfType<T>().First(c => c.gameObject.name == name);
}
