/*
 * Spawns one randomly chosen obstacle as a child at this object's x and z and a fixed y, then
 * removes itself and the obstacle after 30 seconds.
 */
using UnityEngine;

public class ObstacleSpawner : MonoBehaviour
{
    public GameObject[] obstacles;
    public float yPosition;
    private void Awake()
    {
        int randomNode = Random.Range(0, obstacles.Length);
        GameObject node = obstacles[randomNode];

        Vector3 position = new Vector3(transform.position.x, yPosition, transform.position.z);
        GameObject obstacle = Instantiate(node, position, node.transform.rotation);
        obstacle.transform.parent = transform;

        // Destroying the parent after 30 s also destroys the parented obstacle.
        Destroy(gameObject, 30f);
    }
}
