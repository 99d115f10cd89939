/*
 * When a player enters this trigger, plays the avalanche sound once and releases the snow chunks
 * in a staggered sequence by turning their rigidbodies non-kinematic, run on CoroutineManager,
 * which reads each yielded float as a wait in seconds.
 */
using UnityEngine;
using System.Collections;

public class Avalanche : MonoBehaviour {
    private AudioSource audioSource;
    private bool started;
    public Transform[] snowChunks = new Transform[10];

    void Start() {
        audioSource = GetComponent<AudioSource>();
    }

    public void OnTriggerEnter(Collider other) {
        if (other.gameObject.GetComponent<PlayerController>() != null) {
            StartAvalanche();
        }
    }

    public void StartAvalanche() {
        // The second player, or the same one again, must not restart the sound and the drop.
        if (started) {
            return;
        }
        started = true;
        audioSource.Play();
        CoroutineManager.Core.startCoroutine(StartAvalancheRoutine());
    }

    public IEnumerator StartAvalancheRoutine() {
        yield return 0.5f;

        // The sequence is a 0.5 s pause, then chunks 0 to 2 dropped 0.1 s apart, a 0.7 s pause,
        // then all remaining chunks at once, so snowChunks needs at least three entries.
        for (int i = 0; i < 3; i++) {
            snowChunks[i].gameObject.GetComponent<Rigidbody>().isKinematic = false;
            yield return 0.1f;
        }

        yield return 0.7f;

        for (int i = 3; i < snowChunks.Length; i++) {
            snowChunks[i].gameObject.GetComponent<Rigidbody>().isKinematic = false;
        }
    }
}
