/*
 * Spawns one randomly chosen grass prefab as a child of this object, yOffset above it.
 */
using UnityEngine;

public class GrassSpawner : MonoBehaviour
{
    public GameObject[] grass;
    public float yOffset = 4.7f;

    private void Awake()
    {
        int randomGrass = Random.Range(0, grass.Length);

        // Uses world x of 0 instead of this object's x, but keeps its z and offsets its y; the
        // default 4.7 on a y of 0 gives 4.7.
        Vector3 position = new Vector3(0, transform.position.y + yOffset, transform.position.z);
        GameObject grassNode = Instantiate(grass[randomGrass], position, grass[randomGrass].transform.rotation);
        grassNode.transform.parent = transform;
    }
}
