using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    /// <summary>
    /// The sound effects, each found by its object's name, such as "Fire" and "Reload".
    /// </summary>
    public AudioSource[] sounds;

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

    public void SFXPlay(string name)
    {
        foreach (AudioSource sound in sounds)
        {
            if (sound.name == name) sound.Play();
        }
    }
}
