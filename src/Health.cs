using UnityEngine;

public class Health
{
    private int health;
    private int maxHealth;

    public Health(int health) {
        maxHealth = health;
        this.health = maxHealth;
    }

    public int GetHealth() => health;

    /// <summary>
    /// Adds to health rather than setting it. The cap is 100 whatever maxHealth is; for example, 80
    /// + 50 gives 100.
    /// </summary>
    public void SetHealth(int healthAmount) {
        health += healthAmount;
        if(health > 100) {
            health = 100;
        }
    }

    public void Damage(int damageAmount) {
        health -= damageAmount;
        // Game over starts only below 0. With 100 health and 20 damage, the fifth hit leaves 0 and
        // the sixth ends the run.
        if(health < 0) {
            GameController.instance.GameOver();
        }
    }
}
