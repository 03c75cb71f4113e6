using UnityEngine;

public class InfiniteEasy : MonoBehaviour
{
    [SerializeField] private Transform playerPos;
    [SerializeField] private GameObject start;
    [SerializeField] private GameObject end;
    [SerializeField] private GameObject middle;
    [SerializeField] private bool useObstruction; 
    [SerializeField] private GameObject obstruction;
    [SerializeField] private float furthestPosition;

    private bool didCreate;
    private Transform parent;
    [SerializeField] private Transform parent1;
    [SerializeField] private Transform parent2;
    [SerializeField] private float obstructionPercentage = 10;
    [SerializeField] private float obstructionHeight = 1;

    /// <summary>
    /// Starting at -2 caps the first stand at height 2.
    /// </summary>
    private float previousHeight = -2;
    // Start is called before the first frame update
    void Start()
    {
        parent = parent1;
        CreateNextSection();
        didCreate = true;
    }

    // Update is called once per frame
    void Update()
    {
        // didCreate allows one batch each time the end comes within 15 units. It re-arms only once
        // the end is 15 or more ahead again.
        if (furthestPosition - playerPos.position.x < 15) {
            if (!didCreate) {
                RemoveOldSection();
                CreateNextSection();
                didCreate = true;
            }
        } else {
            didCreate = false;
        }
    }

    private void CreateNextSection() {
        // Stands 0-2 go into the current parent and stands 3-4 into the other one. That leaves
        // parent holding the two newest stands, while the other group holds only older ones.
        for (int i = 0; i < 5; i++) {
            if (i == 3) {
                SwitchParent();
            }
            float ground;
            // Heights fall in [-3, 4). A stand may be at most 4 above the previous one but any
            // amount lower. The gap before it is 2-4 jumps of 1-2 units each, so 2 to 8 units.
            do {
                //places next stand
                ground = Random.Range(-3f, 4f);
                //make sure the stand is not too far from the previous one
            } while (ground - previousHeight > 4);
            //determine how many jumps are to get to the next stand
            int jumpsUntilNextStand = Random.Range(2,5);
            //determine how long each jump should be (standard * rand) < 5
            furthestPosition += jumpsUntilNextStand*Random.Range(1,2.0f);
            //place stand
            Instantiate(start, new Vector3(furthestPosition, ground+0.03f), Quaternion.identity,parent);
            //keep track of furthest position
            furthestPosition += 2.76f;
            //choose next platform
            int n = Random.Range(1,3);
            //take each jump
            for(int j = 0; j < n; j++) {
                // n is 1 or 2, because the integer Random.Range excludes its upper bound.
                Instantiate(middle, new Vector3(furthestPosition, ground), Quaternion.identity, parent);
                if (useObstruction) {
                    // The roll gives 1-99. With obstructionPercentage 10, only 1-9 pass, so about
                    // 9% of middle pieces get one.
                    int random = Random.Range(1,100);
                    if (random < obstructionPercentage) {
                        // The obstruction sits 1 unit left of the middle piece, at z -1.
                        Instantiate(obstruction, new Vector3(furthestPosition-1, ground+obstructionHeight, -1), Quaternion.identity, parent);
                    }
                }
                // The 5.12 step is added only between middles. After the last one, 2.76 leads to
                // the end piece.
                if (j < n - 1) {
                    furthestPosition += 5.12f;
                }
            }
            // From start piece to end piece a stand spans 2.76 + 5.12 × (n - 1) + 2.76, e.g. 10.64
            // for n = 2.
            furthestPosition += 2.76f;
            //create needed varying components
            Instantiate(end, new Vector3(furthestPosition, ground+0.03f), Quaternion.identity, parent);
            // The next stand's upward limit is measured from this height.
            previousHeight = ground;
        }
        
    }

    private void RemoveOldSection() {
        SwitchParent();
        // Destroy takes effect at the end of the frame, so childCount stays fixed while this loop
        // runs.
        for (int i = 0; i < parent.childCount; i++) {
            Destroy(parent.GetChild(i).gameObject);
        }
        // parent is switched back so the next batch continues in the group that holds the newest
        // stands.
        SwitchParent();
    }

    private void SwitchParent() {
        if (parent == parent1) {
            parent = parent2;
        } else {
            parent = parent1;
        }
    }
}
