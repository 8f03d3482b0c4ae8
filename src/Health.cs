/*
 * Tracks a health value starting at a fixed maximum: healing is capped at that maximum, and a drop
 * below zero ends the game through GameController.
 */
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
    /// Adds to health, capped at maxHealth; for example, 80 + 50 gives 100.
    /// </summary>
    public void AddHealth(int healthAmount) {
        health += healthAmount;
        if(health > maxHealth) {
            health = maxHealth;
        }
    }

    /// <summary>
    /// Game over fires only below zero: 20 damage per hit from 100 goes 80, 60, 40, 20, 0, and the
    /// sixth hit reaches -20.
    /// </summary>
    public void Damage(int damageAmount) {
        health -= damageAmount;
        if(health < 0) {
            GameController.instance.GameOver();
        }
    }
}
