/*
 * Scene singleton wrapping a Health of 100, forwarding damage and healing to it and resizing the
 * health bar to match every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthManager : MonoBehaviour
{
    public static HealthManager instance;

    private Health health;
    public Image healthBar;
    public PlayerController player;

    private void Awake() {
        if(instance == null) {
            instance = this;
        }

        health = new Health(100);
    }

    private void Update() {
        // The bar width in UI units equals the health value, so 60 health draws a 60-unit bar.
        healthBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, health.GetHealth());
    }

    public int GetHealth() => health.GetHealth();

    public void TakeDamage(int damage) {
        health.Damage(damage);
    }

    public void Heal(int heal) {
        health.AddHealth(heal);
    }
}
