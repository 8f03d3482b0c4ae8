/*
 * Drives a runner that moves forward on its own: each physics step it moves forward and adds its
 * own downward acceleration, unless controls are disabled or it is recovering from a hit. Jump and
 * Dash are the public inputs. Jumps are counted and refilled while the body touches Ground. Dashes
 * spend both a count and a meter, and a coroutine refills the meter and draws it into the dash
 * bar. Collision and trigger callbacks end the game or spawn the next level. The static
 * disableControls flag is shared by every instance and cleared in Awake. SpeedUp and BlinkPlayer
 * only run when a caller starts them as coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PlayerController : MonoBehaviour
{
    public bool isDash;

    public Collider bodyCollider;
    [HideInInspector]
    public bool damaged;
    public GameObject head;
    public Material[] blinkMaterials;

    public AudioClip jumpSound;
    public AudioClip dashSound;

    public float moveSpeed = 30f;
    public float jumpSpeed = 100f;
    public float gravityscale = -15f;
    public float dashSpeed = 15f;

    /// <summary>
    /// Jump needs more than 1, so there is one jump per ground contact: 2 becomes 1, and the next
    /// jump is blocked until OnCollisionStay sets it back to 2.
    /// </summary>
    private int jumpValue = 2;
    /// <summary>
    /// Meter from 0 to 100; each dash costs 33 and needs more than 33, so from 100 it goes 67, 34,
    /// then 1.
    /// </summary>
    private float dashValue = 100f;
    public Image dashBar;
    [HideInInspector]
    public int availableDash;

    public GameObject dashEffectSpawner;
    public GameObject[] dashEffects;
    public GameObject tempEffect;
    public TextMeshProUGUI dashText;

    private Rigidbody rb;
    private Animator anim;

    private bool dashIncreasing;

    private AudioSource audio;
    private SkinnedMeshRenderer playerRenderer;
    private bool isDamaged;

    private GameObject dashEffect;
    private int speedUps;
    private float tempSpeed;

    public static bool disableControls = false;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        audio = GetComponent<AudioSource>();
        // Expects the second child to carry the SkinnedMeshRenderer.
        playerRenderer = transform.GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>();
        playerRenderer.material = GameManager.instance.GetSelectedPlayer();
        // dashEffects is indexed by the selected player id, so it needs an entry for each id.
        dashEffect = Instantiate(dashEffects[GameManager.instance.GetSelectedPlayerId()], dashEffectSpawner.transform.position, Quaternion.Euler(new Vector3(180f, 0f, 0f)));
        dashEffect.transform.parent = dashEffectSpawner.transform;
        dashEffect.transform.localScale = new Vector3(0.9302215f, 0.9302215f, 0.9302215f);
        availableDash = GameManager.instance.GetAvailableDash();
        dashText.text = availableDash.ToString();
        dashEffect.SetActive(false);
        // A static field keeps its value across scene loads, so it is cleared here.
        disableControls = false;
    }

    private void FixedUpdate()
    {
        // While damaged and not disabled, no movement runs; BlinkPlayer's drag of 50 holds the
        // body still.
        if(!disableControls)
        {
            if (!isDamaged)
            {
                Movement();
                return;
            }
        }
        else
        {
            anim.SetBool("GameOver", true);
            head.SetActive(true);
            rb.velocity = new Vector3(0, -5f, 0);
        }
    }

    void Movement()
    {
        // Forward motion is a local-space Translate, not a physics velocity; the
        // ForceMode.Acceleration force ignores mass.
        transform.Translate(0, 0, moveSpeed * Time.deltaTime);
        rb.AddForce(new Vector3(0, gravityscale, 0), ForceMode.Acceleration);
    }

    void MoveBack()
    {
        anim.SetBool("GoBack", true);
        StartCoroutine("MoveBackward");
    }

    /// <summary>
    /// Steps back only one frame's distance, then after half a second clears GoBack and damaged.
    /// </summary>
    IEnumerator MoveBackward()
    {
        transform.Translate(0, 0, -moveSpeed * Time.deltaTime);
        yield return new WaitForSeconds(0.5f);
        anim.SetBool("GoBack", false);
        damaged = false;
    }

    public void Jump()
    {
        if (jumpValue > 1)
        {
            anim.SetTrigger("Jump");
            // Replaces only the vertical velocity and keeps the horizontal components.
            rb.velocity = new Vector3(rb.velocity.x, jumpSpeed, rb.velocity.z);
            jumpValue--;
        }
    }

    public void Dash()
    {
        if (availableDash >= 1 && dashValue > 33f)
        {
            availableDash--;
            dashText.text = availableDash.ToString();
            // Sets world z velocity to dashSpeed and adds a small upward nudge.
            rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y + 0.3f, dashSpeed);
            dashValue -= 33f;
            // Keeps a single refill coroutine running at a time.
            if (!dashIncreasing)
            {
                dashIncreasing = true;
                StartCoroutine(DashValue());
            }
            audio.PlayOneShot(dashSound);
            isDash = true;
            Invoke("ResetDash", 1.5f);
            dashEffect.SetActive(true);
            Invoke("DisableDashEffect", 2f);
        }
    }

    IEnumerator DashValue()
    {
        // Refills at 7 per second, so going from 1 to past 100 takes about 14 seconds; the bar
        // width tracks the value and can end slightly above 100.
        while (dashValue <= 100f)
        {
            dashValue += Time.deltaTime * 7f;
            dashBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, dashValue);
            yield return null;
        }
        dashIncreasing = false;
    }

    void ResetDash()
    {
        isDash = false;
    }

    public void BodyTrigger()
    {
        // The body then passes through solids and reports OnTriggerEnter instead.
        bodyCollider.isTrigger = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "LevelSpawner")
        {
            LevelManager.instance.SpawnLevel();
        }
    }

    public void GameOver()
    {
        disableControls = true;
        anim.SetBool("GameOver", true);
    }

    void DisableDashEffect()
    {
        dashEffect.SetActive(false);
    }

    public IEnumerator SpeedUp(float duration, float speed)
    {
        // Overlapping boosts keep the speed saved by the first, and the last to end restores it.
        if (speedUps++ == 0)
        {
            tempSpeed = moveSpeed;
        }
        // When boosts overlap, the most recently started speed applies.
        moveSpeed = speed;
        yield return new WaitForSeconds(duration);
        if (--speedUps == 0)
        {
            moveSpeed = tempSpeed;
        }
    }

    public IEnumerator BlinkPlayer()
    {
        rb.drag = 50;
        isDamaged = true;
        anim.SetTrigger("Hit");
        int selectedPlayer = GameManager.instance.GetSelectedPlayerId();
        yield return new WaitForSeconds(1f);
        rb.drag = 0f;
        isDamaged = false;
        disableControls = false;
        // The current material is saved so it can be restored after the blink.
        Material temp = playerRenderer.material;
        playerRenderer.material = blinkMaterials[selectedPlayer];
        // Collisions between layers 9 and 11 are ignored for the three blink seconds.
        Physics.IgnoreLayerCollision(9, 11, true);
        yield return new WaitForSeconds(3f);
        Physics.IgnoreLayerCollision(9, 11, false);
        playerRenderer.material = temp;
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Ground")
        {
            // OnCollisionEnter runs before OnCollisionStay resets the count, so a value below 2
            // means a jump was spent.
            if (jumpValue < 2)
            {
                audio.PlayOneShot(jumpSound);
            }
            if (jumpValue != 2)
            {
                anim.Play("Run");
            }

        }
        if(other.gameObject.tag == "LowerGround")
        {
            GameController.instance.GameOver();
        }
    }

    private void OnCollisionStay(Collision other)
    {
        if (other.gameObject.tag == "Ground")
        {
            // Refills on every physics step while touching Ground.
            jumpValue = 2;
        }
    }

    
}
