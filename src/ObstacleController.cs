/*
 * Obstacle reacting to the Player in two ways. A trigger hit costs damageAmount health, or, while
 * dashing, adds 10 seconds to the run time. Objects tagged ObstacleDestroy are then swapped for an
 * effect. A solid collision plays the sound, deals damage and blinks the player if health stays
 * above zero.
 */
using UnityEngine;

public class ObstacleController : MonoBehaviour
{
    public int damageAmount = 20;
    public GameObject destroyEffect;

    PlayerController player;
    AudioSource audio;

    private void Awake() {
        audio = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter(Collider other) {
        if(other.tag == "Player") {
            player = other.gameObject.GetComponent<PlayerController>();
            // Dashing avoids the damage and raises the run time, which becomes the score.
            if(!player.isDash) {
                HealthManager.instance.TakeDamage(damageAmount);
            } else {
                LevelManager.instance.time += 10;
            }
            
            // Destructible obstacles are hidden instead of destroyed; the spawned effect is
            // removed after 3 seconds.
            if(transform.tag == "ObstacleDestroy") {
                //destory the obstacle
                GameObject effect = Instantiate(destroyEffect, transform.position, transform.rotation);
                transform.gameObject.SetActive(false);
                Destroy(effect, 3f);
            }
        }
    }

    void OnCollisionEnter(Collision other) {
        player = other.gameObject.GetComponent<PlayerController>();
        if(other.gameObject.tag == "Player") {
            audio.Play();
            HealthManager.instance.TakeDamage(damageAmount);
            // Blinking only runs while health stays above zero.
            if(HealthManager.instance.GetHealth() > 0) {
                StartCoroutine(player.BlinkPlayer());
            }
        }
    }

    void NormalTime() {
        Time.timeScale = 1;
    }
}
