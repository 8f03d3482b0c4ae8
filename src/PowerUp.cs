using UnityEngine;

public class PowerUp : MonoBehaviour
{
    public float duration = 5.0f;
    public float speed = 10.0f;

    AudioSource audio;
    PlayerController player;

    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
        player = GameObject.Find("Player").gameObject.GetComponent<PlayerController>();
    }

    void OnTriggerEnter(Collider other) 
    {
        if(other.tag == "Player" && transform.tag == "SpeedUp") {
            transform.Translate(0, 100, 0);
            // The coroutine runs on this PowerUp and stops when it is destroyed after 7 seconds. A
            // duration over 7 would be cut short.
            StartCoroutine(player.SpeedUp(duration, speed));
            audio.Play();
            Destroy(gameObject, 7f);
        }

        if(other.tag == "Player" && transform.tag == "Heart") {
            // Healing adds 50 and is capped at 100 by Health.AddHealth.
            HealthManager.instance.Heal(50);
        }
    }
}
