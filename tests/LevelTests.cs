/*
 * Checks the platform generators, the following camera, the background layers and the aspect-ratio
 * control. Each test builds objects through Scenes and advances them with the inherited Frames.
 * Platform checks read a parent's children as one space-separated string of names and match it
 * against a regular expression for one whole platform.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    // Asserts that the parent holds whole platforms only, and counts them.
    static int Platforms(Transform parent, string platform)
    {
        // For example "start middle obstruction end start middle obstruction middle obstruction
        // end".
        var names = string.Join(" ", Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).gameObject.name));
        // Anchored at both ends: the whole string must be zero or more platforms, each followed by
        // a space or the end. A stray or partial piece fails the assert, and an empty parent
        // passes.
        Assert.Matches($"^((?:{platform})( |$))*$", names);
        // Once the string is known to be whole platforms, the count of non-overlapping matches is
        // the number of platforms.
        return Regex.Matches(names, platform).Count;
    }

    /// <summary>
    /// Max throws if the parent has no children.
    /// </summary>
    static float Furthest(Transform parent) => Enumerable.Range(0, parent.childCount).Max(i => parent.GetChild(i).position.x);

    [Fact]
    public void EasyLevelLaysFivePlatformsAndReplacesTheOldOnes()
    {
        var player = Scenes.Obj("player").transform;
        var prefabs = Scenes.Obj("prefabs");
        prefabs.SetActive(false);
        GameObject Prefab(string name) => Scenes.Obj(name, prefabs.transform);
        Transform parent1 = Scenes.Obj("platforms1").transform, parent2 = Scenes.Obj("platforms2").transform;
        Scenes.Add<InfiniteEasy>("generator").Set("playerPos", player).Set("start", Prefab("start")).Set("middle", Prefab("middle"))
            .Set("end", Prefab("end")).Set("useObstruction", true).Set("obstruction", Prefab("obstruction"))
            .Set("obstructionPercentage", 100f).Set("parent1", parent1).Set("parent2", parent2);
        // obstructionPercentage 100 puts an obstruction after every middle piece; the pattern
        // allows one or two middles per platform.
        const string platform = "start( middle obstruction){1,2} end";
        Frames(1);
        // The first frame is expected to lay three platforms under parent1 and two under parent2.
        Assert.Equal((3, 2), (Platforms(parent1, platform), Platforms(parent2, platform)));
        var old = parent1.GetChild(0);
        float furthest = Furthest(parent2);
        // Puts the player 14 units short of the furthest piece. After one frame the counts are
        // expected to be 2 and 5, the first old platform destroyed, and parent1 reaching beyond
        // the old furthest x.
        player.position = new Vector3(furthest - 14, 0);
        Frames(1);
        Assert.Equal((2, 5), (Platforms(parent1, platform), Platforms(parent2, platform)));
        Assert.DoesNotContain(old, Object.FindObjectsOfType<Transform>());
        Assert.True(Furthest(parent1) > furthest);
    }

    [Fact]
    public void FinalLevelKeepsTerrainPerPlatformAndNoObstructionOnType1()
    {
        Scenes.Level();
        Transform parent1 = Scenes.Find<Transform>("platforms1"), parent2 = Scenes.Find<Transform>("platforms2");
        var player = Object.FindObjectOfType<PlayerControl>().transform;
        // The named group t captures a type of 0, 2 or 3, and each \k<t> requires the same number
        // on every middle, obstruction and end piece. Type 1 has its own branch with no
        // obstruction.
        const string platform = @"startPiece(?<t>[023])( middlePiece\k<t>( obstruction\k<t>)?){1,2} endPiece\k<t>|startPiece1( middlePiece1){1,2} endPiece1";
        Frames(1);
        for (int section = 0; section < 20; section++)
        {
            // Five platforms after the first frame. After each later section the sum is expected
            // to be seven, so 2 is subtracted.
            Assert.Equal(5, Platforms(parent1, platform) + Platforms(parent2, platform) - (section == 0 ? 0 : 2));
            player.position = new Vector3(System.Math.Max(Furthest(parent1), Furthest(parent2)) - 14, 0);
            Frames(1);
        }
    }

    [Fact]
    public void CameraFollowsUpToMaxDistanceUnlessUnlimited()
    {
        var player = Scenes.Obj("player").transform;
        var limited = Scenes.Add<CameraMovement>("camera").Set("playerPos", player).Set("maxDistance", 10f);
        var unlimited = Scenes.Add<CameraMovement>("camera2").Set("playerPos", player).Set("maxDistance", 10f).Set("useMaxDistance", false);
        player.position = new Vector3(3, 0);
        Frames(1);
        // With the player at 3, both cameras are at 8. At 12 the unlimited one reaches 17, while
        // the one with maxDistance 10 stays at 8.
        Assert.Equal((8f, 8f), (limited.transform.position.x, unlimited.transform.position.x));
        player.position = new Vector3(12, 0);
        Frames(1);
        Assert.Equal((8f, 17f), (limited.transform.position.x, unlimited.transform.position.x));
    }

    [Fact]
    public void BackgroundLayersMoveAgainstTheCameraAndWiden()
    {
        Scenes.Level();
        Frames(1);
        var sky = Scenes.Find<SpriteRenderer>("sky");
        var hills = Scenes.Find<SpriteRenderer>("hills");
        (float, float, float) Layers() => (sky.transform.position.x, hills.transform.position.x, sky.size.x);
        var before = Layers();
        Object.FindObjectOfType<PlayerControl>().transform.position = new Vector3(10, 0);
        Frames(1);
        // After the player moves to 10, the sky is expected 4 further on, the hills 2, and the sky
        // 10 wider.
        Assert.Equal((before.Item1 + 4f, before.Item2 + 2f, before.Item3 + 10f), Layers());
    }

    [Fact]
    public void ViewKeepsSixteenByNine()
    {
        // 1024 by 768 is narrower than 16:9. The full width gives a height of 1024 × 9/16 = 576,
        // which is 0.75 of 768, centred at y (1 − 0.75)/2 = 0.125.
        Screen.width = 1024;
        Screen.height = 768;
        var narrow = Scenes.Add<Camera>("narrow");
        narrow.gameObject.AddComponent<AspectRatioControl>();
        Frames(1);
        Screen.width = 2560;
        // 2560 by 1080 is wider. 1080 × 16/9 = 1920, which is 0.75 of 2560, so x is 0.125.
        Screen.height = 1080;
        var wide = Scenes.Add<Camera>("wide");
        wide.gameObject.AddComponent<AspectRatioControl>();
        Frames(1);
        Assert.Equal(new[] { 0, 0.125, 1, 0.75 }, View(narrow));
        Assert.Equal(new[] { 0.125, 0, 0.75, 1 }, View(wide));
    }

    static double[] View(Camera c) =>
        new double[] { c.rect.x, c.rect.y, c.rect.width, c.rect.height }.Select(v => System.Math.Round(v, 4)).ToArray();
}
