/*
 * Scrolls background layers with parallax. Each frame it takes the camera's x movement since the
 * previous frame and moves each layer by that distance times half minus the layer's speed, and it
 * widens the layer's sprite by the same distance.
 */
using UnityEngine;

public class BackgroundMovement : MonoBehaviour
{
    [SerializeField] private Camera camera;
    [SerializeField] private GameObject[] background;
    /// <summary>
    /// Read per layer with the same index as background, so it needs at least as many entries.
    /// </summary>
    [SerializeField] private float[] backgroundMovementSpeed;

    private float previousCameraPosition;
    // Start is called before the first frame update
    void Start()
    {
        previousCameraPosition = camera.transform.position.x;
    }

    // Update is called once per frame
    void Update()
    {
        
        float previous = previousCameraPosition;
        previousCameraPosition = camera.transform.position.x;
        float diff = previousCameraPosition - previous;
        for(int i = 0; i < background.Length; i++) {
            background[i].transform.position -= new Vector3(diff * backgroundMovementSpeed[i], 0);
            background[i].GetComponent<SpriteRenderer>().size += new Vector2(diff, 0);
            background[i].transform.position += new Vector3(diff * 0.5f, 0);
        }
    }
}
