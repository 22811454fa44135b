// Stand-in for the vehicle-physics package's car controller, which can't be had here: it drives
// nothing; it holds the instance, the body and the sounds that the scripts reach for.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public static RCCCarControllerV2 instance;
    public Rigidbody rigid;
    public AudioSource engineSoundOn, engineSoundOff, skidSound, windSound, brakeSound;
    public bool useAccelerometerForSteer;

    void Awake()
    {
        instance = this;
        rigid = GetComponent<Rigidbody>();
        engineSoundOn = gameObject.AddComponent<AudioSource>();
        engineSoundOff = gameObject.AddComponent<AudioSource>();
        skidSound = gameObject.AddComponent<AudioSource>();
        windSound = gameObject.AddComponent<AudioSource>();
        brakeSound = gameObject.AddComponent<AudioSource>();
    }
}
