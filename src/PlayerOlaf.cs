/*
 * Gives this player an action that scans nearby colliders and reacts to the first one that holds a
 * Cave, PineTree, Cliff or Rope component. Entering a cave and climbing a cliff run as coroutines
 * through CoroutineManager. Each turns input off and makes the rigidbody kinematic while tweens
 * move the transform, then turns both back on after the yielded delays.
 */
using UnityEngine;
using System.Collections;

public class PlayerOlaf : PlayerController {

    protected override void Start()
    {
        base.Start();
    }

    public override void Action()
    {
        Collider[] hit = Physics.OverlapSphere(transform.position, 0.9f);

        // For each collider the component checks run in the order cave, tree, cliff, rope, and the
        // first match ends the loop, so one call triggers at most one reaction.
        for (int i = 0; i < hit.Length; i++)
        {
            Cave cave = hit[i].gameObject.GetComponent<Cave>();
            if (cave != null)
            {
                EnterCave(cave);
                break;
            }

            PineTree pine = hit[i].gameObject.GetComponent<PineTree>();
            if (pine != null)
            {
                // The push points from the player to the tree, scaled by 5, so a tree 1 unit to
                // the right gets (5, 0, 0).
                pine.CrushTree((pine.transform.position - transform.position) * 5f);
                break;
            }

            Cliff cliff = hit[i].gameObject.GetComponent<Cliff>();
            if (cliff != null)
            {
                ClimbCliff (cliff);
                break;
            }

            Rope rope = hit[i].gameObject.GetComponent<Rope>();
            if (rope!= null)
            {
                rope.DropRope();
                break;
            }
        }

    }
    public void EnterCave(Cave whichCave)
    {
        whichCave.GetComponent<AudioSource>().Play ();
        CoroutineManager.Core.startCoroutine(EnterCaveRoutine(whichCave));
    }
    public IEnumerator EnterCaveRoutine(Cave cave)
    {
        anim.Play ("Run");
        inputEnabled = false;
        rigidbody.isKinematic = true;

        Vector3 destination = cave.transform.position + Vector3.forward*2;
        Vector3 scale = transform.localScale;
        model.localRotation = Quaternion.Euler(Vector3.zero);

        // Moves the player 2 units forward into the cave while shrinking it to 30% of its starting
        // scale.
        GoTween tween = Go.to(transform, 0.5f, new GoTweenConfig().position(destination).scale (scale*0.3f));

        yield return 0.75f;

        anim.Play ("CaveOut");
        anim.PlayQueued("Idle");

        yield return 0.75f;

        if (tween != null)
        {
            tween.destroy();
        }

        // Comes back out at the current x and y on the z = 0 plane, growing back to the saved
        // scale.
        destination = transform.position;
        destination.z = 0f;

        model.localRotation = Quaternion.Euler(Vector3.up * 180f);

        tween = Go.to(transform, 0.5f, new GoTweenConfig().position(destination).scale (scale));

        yield return 0.5f;

        inputEnabled = true;
        rigidbody.isKinematic = false;
    }

    void ClimbCliff(Cliff whichCliff)
    {
        CoroutineManager.Core.startCoroutine(ClimbCliffRoutine(whichCliff));
    }

    public IEnumerator ClimbCliffRoutine(Cliff whichCliff)
    {
        rigidbody.useGravity = false;
        rigidbody.isKinematic = true;
        inputEnabled = false;
        model.rotation = Quaternion.Euler(Vector3.zero);
        anim.Play ("Climb");

        Vector3 from = transform.position;
        Vector3 to = whichCliff.otherCliff.transform.position;
        // Clearing z keeps the player on the play plane even if the target cliff sits off it.
        to.z = 0f;

        // Climbs at 2.5 units per second, so a 5-unit gap takes 2 seconds.
        float climbTime = (to - from).magnitude / 2.5f;

        Go.to (transform, climbTime, new GoTweenConfig().position(to));

        yield return climbTime;

        rigidbody.useGravity = true;
        rigidbody.isKinematic = false;
        inputEnabled = true;
        anim.Play ("Idle");
    }

}
