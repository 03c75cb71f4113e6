/*
 * Drives the menu scene built by Scenes.Menu. It covers camera switching, the coin text, buying
 * and choosing looks in the shop, the look preview, level locks and music surviving a scene load.
 * Results are read back through PlayerPrefs, component fields and the active scene index.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void MenuButtonsSwitchCameras()
    {
        Scenes.Menu();
        var cameras = Object.FindObjectsOfType<Camera>();
        var menu = Object.FindObjectOfType<MenuBehavior>();
        // Indices of the cameras whose objects are active. FindObjectsOfType returns them in
        // creation order, so index i is camera i.
        int[] Shown() => Enumerable.Range(0, 8).Where(i => cameras[i].gameObject.activeSelf).ToArray();
        Frames(1);
        Assert.Equal(new[] { 0 }, Shown());
        menu.Play();
        Assert.Equal(new[] { 1 }, Shown());
        // Six steps forward from 1 stop at 5 and six back stop at 1, so the level cameras do not
        // wrap.
        for (int i = 0; i < 6; i++) menu.NextLevel();
        Assert.Equal(new[] { 5 }, Shown());
        for (int i = 0; i < 6; i++) menu.PreviousLevel();
        Assert.Equal(new[] { 1 }, Shown());
        menu.Customize();
        Assert.Equal(new[] { 6 }, Shown());
        menu.Credits();
        Assert.Equal(new[] { 7 }, Shown());
        menu.Menu();
        Assert.Equal(new[] { 0 }, Shown());
    }

    [Fact]
    public void CoinTextShowsSavedCoins()
    {
        Scenes.Menu();
        // Set before the first frame, so the menu's Start reads 42.
        PlayerPrefs.SetInt("playerCoins", 42);
        Frames(1);
        Assert.Equal("42", Scenes.Find<Text>("coinText").text);
    }

    [Fact]
    public void ShopBuysOnceThenChoosesFree()
    {
        Scenes.Menu();
        var item = Scenes.Find<CustomizationUnlocking>("eyesBig");
        var image = item.GetComponent<Image>();
        Frames(1);
        Assert.Equal("locked", image.sprite.name);
        PlayerPrefs.SetInt("playerCoins", 7);
        item.ChooseCusomization();
        Frames(1);
        // 7 − 5 = 2 coins left. eyesBig is marked bought (1), and playerEyes takes the item's
        // index 1.
        Assert.Equal((2, 1, 1), (PlayerPrefs.GetInt("playerCoins"), PlayerPrefs.GetInt("eyesBig"), PlayerPrefs.GetInt("playerEyes")));
        Assert.Equal("unlocked", image.sprite.name);
        PlayerPrefs.SetInt("playerEyes", 0);
        item.ChooseCusomization();
        // Once bought, choosing again only sets the look and costs nothing.
        Assert.Equal((2, 1), (PlayerPrefs.GetInt("playerCoins"), PlayerPrefs.GetInt("playerEyes")));
    }

    [Fact]
    public void ShopRefusesWithoutEnoughCoinsAndShowsDefaultItemsUnlocked()
    {
        Scenes.Menu();
        var item = Scenes.Find<CustomizationUnlocking>("eyesBig");
        PlayerPrefs.SetInt("playerCoins", 1);
        Frames(1);
        item.ChooseCusomization();
        // 1 coin against a cost of 5 leaves 4 missing. Nothing is paid or stored.
        Assert.Equal("Not enough coins! You need 4 more coins.", Scenes.Find<Text>("errorText").text);
        Assert.Equal((1, 0, 0), (PlayerPrefs.GetInt("playerCoins"), PlayerPrefs.GetInt("eyesBig"), PlayerPrefs.GetInt("playerEyes")));
        item.Set("defaultUnlocked", true);
        // defaultUnlocked is set after the first frame, yet the unlocked sprite is expected on the
        // next one.
        Frames(1);
        Assert.Equal("unlocked", item.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void PreviewWearsChosenLookAndStaysPut()
    {
        Scenes.Menu();
        PlayerPrefs.SetInt("playerColor", 1);
        PlayerPrefs.SetInt("playerMouth", 1);
        var preview = Object.FindObjectOfType<PlayerControl>();
        preview.transform.position = new Vector3(0, -7);
        // Three frames with a mouse-up at y -7. The preview is expected to stay active with its
        // arrow unrotated, and the unset playerEyes gives eyes0.
        Frames(3, true);
        string Worn(string part) => preview.transform.Find(part).GetComponent<SpriteRenderer>().sprite.name;
        Assert.Equal(("color1", "eyes0", "mouth1"), (Worn("playerBase"), Worn("playerEyesBasic"), Worn("playerMouthBasic")));
        Assert.True(preview.gameObject.activeSelf);
        Assert.Equal(Quaternion.identity, preview.transform.Find("arrowPivot").rotation);
    }

    [Fact]
    public void LockedLevelShowsErrorAndUnlockedLevelLoads()
    {
        Scenes.Menu();
        Frames(1);
        // level1 shows its map while level2 is locked, since level1Beat is not set.
        Assert.Equal(("map", "lockedMap"), (Scenes.Find<Image>("level1").sprite.name, Scenes.Find<Image>("level2").sprite.name));
        Scenes.Find<InfiniteLock>("level2").PlayLevel();
        Assert.Equal("Beat the level before this one first!", Scenes.Find<Text>("errorText").text);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Scenes.Find<InfiniteLock>("level1").PlayLevel();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // Loading scene 1 removes the menu's objects.
        Assert.Null(Object.FindObjectOfType<MenuBehavior>());
    }

    [Fact]
    public void MusicOfAudioToPlayOutlivesSceneLoads()
    {
        // Made before the menu and not kept. After one frame only the scene's music source is
        // expected to remain.
        Scenes.Add<AudioSource>("jingle").clip = new AudioClip();
        Scenes.Menu();
        Frames(1);
        var music = Assert.Single(Object.FindObjectsOfType<AudioSource>());
        Assert.Equal("music", music.gameObject.name);
        SceneManager.LoadScene(1);
        Scenes.Level();
        Frames(1);
        // After LoadScene(1) and the level's build, the same music source is the only one, so the
        // level adds no second one.
        Assert.Same(music, Assert.Single(Object.FindObjectsOfType<AudioSource>()));
    }
}
