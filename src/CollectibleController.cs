/*
 * Gem pickup: when the Player enters its trigger, it counts one gem in LevelManager, moves away
 * and plays its sound, then removes itself a second later.
 */
using UnityEngine;

public class CollectibleController : MonoBehaviour
{
    AudioSource audio;
    LevelManager levelManager;

    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
        // Looks the manager up by the object name "LevelManager", so the scene needs an object
        // with exactly that name.
        levelManager = GameObject.Find("LevelManager").gameObject.GetComponent<LevelManager>();
    }

    void OnTriggerEnter(Collider other) {
        
        if(other.tag == "Player") {
            levelManager.GemsCollected();
            // Moves the pickup 100 units along its own up axis, away from the player, while its
            // sound is still playing.
            transform.Translate(new Vector3(0, 100, 0));
            audio.Play();
            Destroy(gameObject, 1f);
        }
    }
}
