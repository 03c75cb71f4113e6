/*
 * Keeps one music source alive across scene loads. It picks the lowest-index AudioSource whose
 * clip is audioToPlay, or index 0 when none match, and marks it to survive loading. It destroys
 * the game objects of all the others.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    [SerializeField] AudioClip audioToPlay;
    void Start()
    {
        int index = 0;
        AudioSource[] audioInScene = FindObjectsOfType<AudioSource>();
        if (audioInScene.Length > 1) {
            for (int i = audioInScene.Length - 1; i >= 0; i--) {
                if (audioInScene[i].clip == audioToPlay) {
                    index = i;
                }
            }
        }

        for (int i = 0; i < audioInScene.Length; i++) {
            if (i == index) {
                DontDestroyOnLoad(audioInScene[i].gameObject);
            } else {
                Destroy(audioInScene[i].gameObject);
            }
        }
    }
}
