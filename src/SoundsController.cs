/*
 * In Awake, mutes or unmutes every AudioSource on this object to match the SoundStatus preference;
 * values other than ON and OFF leave each source's mute as it was.
 */
using UnityEngine;

public class SoundsController : MonoBehaviour
{
    AudioSource Audio1;
    public AudioSource[] ad1;

    void Awake()
    {
        ad1 = gameObject.GetComponents<AudioSource>();
        for (int i = 0; i < ad1.Length; i++)
        {
            if (PlayerPrefs.GetString("SoundStatus") == "ON")
            {
                ad1[i].mute = false;
            }
            else if (PlayerPrefs.GetString("SoundStatus") == "OFF")
            {
                ad1[i].mute = true;
            }
        }
    }
    void Start()
    {
    }
}
