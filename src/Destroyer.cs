/*
 * Destroys every object whose collider enters this trigger, logging each hit.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    private void OnTriggerEnter(Collider other) 
    {
        Debug.Log("Destroyer");
        Destroy(other.gameObject);
    }
}
