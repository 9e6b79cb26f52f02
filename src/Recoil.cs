using UnityEngine;

/// <summary>
/// On the camera's parent. Each shot kicks it upward, and it eases back to rest.
/// </summary>
public class Recoil : MonoBehaviour
{
    public float kick = 2f;
    public float returnSpeed = 20f;
    private float pitch;

    public void RecoilFire()
    {
        pitch -= kick;
    }

    private void Update()
    {
        pitch -= pitch * Mathf.Clamp(returnSpeed * Time.deltaTime, 0f, 1f);
        transform.localRotation = Quaternion.Euler(pitch, 0f, 0f);
    }
}
