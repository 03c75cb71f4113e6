using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    [SerializeField] private Transform playerPos;
    
    [SerializeField] private float maxDistance;

    [SerializeField] private bool useMaxDistance = true;

    private float xPos;

    // Start is called before the first frame update
    void Start()
    {
        xPos = 0;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = playerPos.position;
        
        // Past maxDistance, xPos keeps its last value and the camera stops. With useMaxDistance
        // off, it always sits 5 units ahead of the player.
        if (pos.x < maxDistance || !useMaxDistance) {
            xPos = playerPos.position.x + 5;
        }
        gameObject.transform.position = new Vector3(xPos, gameObject.transform.position.y, gameObject.transform.position.z);
    }
}
