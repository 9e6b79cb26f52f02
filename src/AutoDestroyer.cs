/*
 * Destroys its own GameObject timeOut seconds after the component starts.
 */
using UnityEngine;

public class AutoDestroyer : MonoBehaviour
{
    public float timeOut;
    
    private void Start()
    {
        Destroy(gameObject, timeOut);
    }
}
