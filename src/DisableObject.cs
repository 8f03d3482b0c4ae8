/*
 * Its public Disable method deactivates the GameObject this component is on.
 */
using UnityEngine;

public class DisableObject : MonoBehaviour
{
    public void Disable() {
        gameObject.SetActive(false);
    }
}
