/*
 * Serves as a shared singleton, destroying the object of any later instance. It writes health and
 * ammo into its two Text fields, with ammo shown as current over reserve, such as 12 / 24.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    public Text healthText;
    public Text ammoText;

    private void Awake()
    {
        // The first instance wins.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void DisplayHealth(int health)
    {
        healthText.text = health.ToString();
    }

    public void DisplayAmmo(int current, int reserve)
    {
        ammoText.text = current + " / " + reserve;
    }
}
