using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in's engine state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene 0 and no saved prefs.
public abstract class SceneTest
{
    protected SceneTest()
    {
        SceneManager.LoadScene(0);
        foreach (var music in Object.FindObjectsOfType<AudioSource>()) Object.Destroy(music.gameObject);
        // Destroy and LoadScene take effect only after a frame, so one runs before the test
        // starts.
        Engine.RunFrame();
        PlayerPrefs.DeleteAll();
    }

    protected static void Frames(int count, bool mouseUpAtEnd = false)
    {
        // When asked, only the last frame reports the mouse released.
        for (int i = 1; i <= count; i++) Engine.RunFrame(mouseUpAtEnd && i == count);
    }

    protected static string EndText() => Scenes.EndScreen.transform.Find("endText").GetComponent<Text>().text;
}
