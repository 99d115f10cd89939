/*
 * Keeps a single instance, and Awake destroys the game object of any later copy. Start needs at
 * least two AudioSources on the object. The first plays wind, and the second plays the eagle clip
 * after each random delay.
 */
using System.Collections;
using UnityEngine;

public class SoundManagerScript : MonoBehaviour {

	public static SoundManagerScript instanceSMS;

    public AudioClip eagle;
    public AudioClip wind;

    AudioSource [] audioSources;

    void Awake()
    {
        if (instanceSMS != null && instanceSMS !=  this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instanceSMS = this;
        }

    }


    // Use this for initialization
    void Start () {
        audioSources = GetComponents<AudioSource> ();
        audioSources [0].clip = wind;
        audioSources [0].Play ();

        audioSources [1].clip = eagle;
        CoroutineManager.Core.startCoroutine (EagleSoundCoroutine());
    }

    IEnumerable EagleSoundCoroutine()
    {
        while (true) 
        {
            // Waits a random 10 to 30 seconds before each eagle call.
            float rndTime = Random.Range(10f, 30f);
            yield return rndTime;
            audioSources [1].Play ();
        }
    }

}
