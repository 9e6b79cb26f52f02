/*
 * Tracks health and refreshes the health display on every change. When health reaches zero or
 * below, it moves the player back to where it started and restores full health.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public int maxHealth;
    public int health { get; private set; }

    private Vector3 checkPointPos;

    private void Awake()
    {
        // The starting position serves as the respawn point.
        checkPointPos = transform.position;
        health = maxHealth;
    }

    public bool aiming { get; private set; } = true;

    private void Start()
    {
        UIManager.instance.DisplayHealth(health);
    }

    void Update()
    {
        
    }

    public void TakeDamage(int damage)
    {
        health -= damage;
        UIManager.instance.DisplayHealth(health);

        if (health <= 0)
        {
            Debug.Log("NOOOOOOO");
            transform.position = checkPointPos;
            health = maxHealth;
            UIManager.instance.DisplayHealth(health);
        }
    }
}
