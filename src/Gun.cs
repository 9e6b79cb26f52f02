/*
 * Holds one weapon's stats, loaded rounds and fire timer for Shooting, and caches its child
 * Animator and its own Rigidbody on Awake.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
    public string Name;
    public string Caliber;
    public int damage;
    public int maxPatrons;
    public int currentPatrons;
    public float fireRate;
    public float impactForce;
    public float range;
    public float reloadTime;
    /// <summary>
    /// The earliest Time.time of the next shot; Shooting moves it forward.
    /// </summary>
    public float timeToFire { get; set; }
    
    public GameObject impactEffect;
    public Animator animator;
    public Rigidbody rb;

    private void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        rb = GetComponent<Rigidbody>();
    }
}
