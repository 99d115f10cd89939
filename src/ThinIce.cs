/*
 * Ice that breaks when the player enters its trigger or when BreakIce is called. Its pieces shake,
 * then fall under gravity, spin and shrink, while a snow particle object shows for part of the
 * break, and then the whole object is destroyed. The broken flag is set only on the trigger path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThinIce : Obstacle {

    public float crackingTime = 2;
    public Rigidbody rigidbodyThinIce;
    public ParticleSystem snowSfx;
    public Rigidbody[] thinIcePieces;

    private bool broken = false;

    private void Awake()
    {
        elementType = Elements.ThinIce;
        rigidbodyThinIce = GetComponent<Rigidbody>();
    }

    void OnTriggerEnter(Collider other)
    {
        if(broken)
        {
            return;
        }

        PlayerBjorn player = other.gameObject.GetComponent<PlayerBjorn>();
        if(player != null)
        {
            broken = true;
            BreakIce();
        }
    }

    public void BreakIce()
    {
        CoroutineManager.Core.startCoroutine(BreakIceRoutine());
    }

    IEnumerator BreakIceRoutine()
    {
        GoTween[] shakeTweens = new GoTween[thinIcePieces.Length];

        snowSfx.gameObject.SetActive(true);

        for (int i = 0; i < thinIcePieces.Length; i++){

            // Each piece shakes for crackingTime plus 0.2 seconds, which covers both waits before
            // the torque step. Each also gets its own random amplitude between -0.1 and 0.1 along
            // forward plus up.
            shakeTweens[i] = thinIcePieces[i].gameObject.transform.shake(crackingTime + 0.2f, (Vector3.forward + Vector3.up) * Random.Range(-0.1f, 0.1f), GoShakeType.Position, 1, false);

        }

        yield return crackingTime;
        for (int i = 0; i < thinIcePieces.Length; i++)
        {
            // The pieces become dynamic here so they start to fall.
            thinIcePieces[i].useGravity = true;
            thinIcePieces[i].isKinematic = false;
        }

        yield return 0.2f;
        for(int i =  0; i < thinIcePieces.Length; i++)
        {
            // Random torque of -10 to 10 on each axis sets the pieces spinning while each shrinks
            // to zero over 2 to 3.5 seconds.
            thinIcePieces[i].AddRelativeTorque(new Vector3(Random.Range(-10f, 10f), Random.Range(-10f, 10f), Random.Range(-10f, 10f)));
            Go.to(thinIcePieces[i].transform, Random.Range(2, 3.5f), new GoTweenConfig().scale(Vector3.zero));
        }

        yield return 0.7f;
        snowSfx.gameObject.SetActive(false);

        // The two waits of 0.7 and 2.9 seconds add up to 3.6 seconds after shrinking starts, which
        // outlasts the longest 3.5 second shrink before the object is destroyed.
        yield return 2.9f;
        Destroy(this.gameObject);
    }
}
