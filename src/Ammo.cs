/*
 * Marks a pickup whose caliber name is matched against the player's caliber list.
 */
using UnityEngine;

public class Ammo : MonoBehaviour
{
    public string CaliberName;
}
