/*
 * Tracks hit points for one side and reports damage and death through events. Hurt ignores hits
 * from its own side, and it fires OnDeath and then OnHealthChange.
 */
using UnityEngine;

public class HealthController : MonoBehaviour
{
    public int maxLife = 5;
    public int life = 5;
    public bool isPlayerSide = true;
    public event System.Action<int, int> OnHealthChange;
    public event System.Action OnDeath;

    // Start is called before the first frame update
    void Start()
    {

    }

    public bool Hurt(int damage, bool isPlayer) 
    {
        if (isPlayer == isPlayerSide)
            return false;
        var originalDamage = damage;
        // Damage is capped at the remaining life, so life never drops below 0; life 2 hit for 5
        // becomes 0 and reports (0, -5).
        damage = System.Math.Min(damage, life);
        life -= damage;
        // Life stays at 0, so each later hit from the other side calls Die again.
        if (life <= 0) {
            Die();
        }

        OnHealthChange?.Invoke(life, -originalDamage);
        return true;
    }

    public void Die() {
        OnDeath?.Invoke();
        Debug.Log("Die!");
    }
}
