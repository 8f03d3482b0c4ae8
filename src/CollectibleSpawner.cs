/*
 * Spawns one randomly chosen collectible as a child of this object at start, with a chance of
 * spawnRate percent.
 */
using UnityEngine;

public class CollectibleSpawner : MonoBehaviour
{
    public GameObject[] collectables;

    public int spawnRate = 30;
    // Start is called before the first frame update
    void Start()
    {
        // Random.Range with ints excludes the upper bound, giving 0 to 99; with spawnRate 30, the
        // values 0 to 29 pass, so the chance is 30%.
        if(Random.Range(0, 100) < spawnRate) {
            int randomCollectible = Random.Range(0, collectables.Length);

            GameObject node = Instantiate(collectables[randomCollectible], transform.position, collectables[randomCollectible].transform.rotation);
            node.transform.parent = transform;
        }
    }
}
