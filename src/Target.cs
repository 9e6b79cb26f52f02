/*
 * Keeps hit points and destroys its object once damage brings them to zero or below; for example,
 * 100 health falls to five hits of 20.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
    public float health = 50f;

    public void TakeDamage(float damage)
    {
        health -= damage;

        if (health <= 0)
        {
            Destroy(gameObject);
        }
    }
}
