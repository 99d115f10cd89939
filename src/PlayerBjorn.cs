/*
 * Extends the base controller with an action that scans colliders within 0.9 units and reacts to a
 * tree, rock, ice, rope or cave. It also has coroutines that carry the player into a cave and out
 * of its paired cave, or up to a rope. These coroutines run on the shared coroutine manager. They
 * turn input off and make the rigidbody kinematic while tweens move the transform, then restore
 * both.
 */
using UnityEngine;
using System.Collections;

public class PlayerBjorn : PlayerController {

    protected override void Start()
    {
        base.Start();
    }

    public override void Action()
    {
        // Colliders are checked in the order returned, and each one is tested for tree, rock, ice,
        // rope and cave in turn. The first match ends the scan, so one key press triggers at most
        // one interaction.
        Collider[] things = Physics.OverlapSphere(transform.position, 0.9f);

        for (int i = 0; i < things.Length; i++)
        {
            

            PineTree pineTree = things[i].gameObject.GetComponent<PineTree>();

            if (pineTree != null)
            {
                // The force points from the player to the tree and grows with distance, so a tree
                // 0.5 units away gets a push of magnitude 50.
                pineTree.CrushTree((pineTree.transform.position - transform.position) * 100);
                anim.Play("Attack");
                anim.PlayQueued("Idle");
                break;
            }

            Rock rock = things[i].gameObject.GetComponent<Rock>();

            if(rock != null)
            {
                // The direction runs from the rock to the player, so the force pulls the rock
                // toward the player. At 0.6 units apart it has a magnitude of 9000.
                rock.MoveRock((transform.position - rock.transform.position) * 15000);
                anim.Play("Attack");
                anim.PlayQueued("Idle");
                return;
            }

            ThinIce ice = things[i].gameObject.GetComponent<ThinIce>();

            if(ice != null)
            {
                ice.BreakIce();
                return;
            }

            Rope rope = things[i].gameObject.GetComponent<Rope>();

            if(rope != null)
            {
                ClimbRope(rope);
                return;
            }

            Cave cave = things[i].gameObject.GetComponent<Cave>();

            if(cave != null)
            {

                EnterCave(cave);
                break;
            }
        }
    }

    public void EnterCave(Cave whichCave)
    {
        whichCave.GetComponent<AudioSource>().Play();
        CoroutineManager.Core.startCoroutine(EnterCaveRoutine(whichCave));
    }

    public IEnumerator EnterCaveRoutine(Cave cave)
    {
        anim.Play("Run");

        inputEnabled = false;
        rigidbody.isKinematic = true;

        // The target is two units along +z from the cave, and the player shrinks to 30% scale
        // while moving there.
        Vector3 pos = cave.transform.position + Vector3.forward * 2;
        Vector3 size = transform.localScale;
        model.localRotation = Quaternion.Euler(Vector3.zero);
        GoTween tween = Go.to(transform, 0.5f, new GoTweenConfig().position(pos).scale(size * 0.3f));

        yield return 1.5f;

        // The entry tween is destroyed so it cannot keep moving the player after the teleport
        // below.
        if(tween != null)
        {
            tween.destroy();
        }

        // The player teleports to the paired cave's offset point, then tweens back to full scale,
        // turned 180 degrees.
        pos = cave.otherCave.transform.position + Vector3.forward * 2;

        transform.position = pos;
        pos = transform.position;
        Debug.Log("pos is " + pos);
        // Only depth is reset, so x and y stay at the exit cave's position.
        pos.z = 0;
        Debug.Log("pos is " + pos);
        
        model.localRotation = Quaternion.Euler(Vector3.up * 180);

        tween = Go.to(transform, 0.5f, new GoTweenConfig().position(pos).scale(size));

        yield return 0.5f;

        // Control comes back only after the exit tween's wait, which matches its 0.5 second
        // length.
        inputEnabled = true;
        rigidbody.isKinematic = false;
    }


    public void ClimbRope(Rope rope)
    {
        

        CoroutineManager.Core.startCoroutine(ClimbRopeRoutine(rope));
    }

    public IEnumerator ClimbRopeRoutine(Rope rope)
    {
        
        // This sets world rotation, whereas cave entry sets local rotation.
        model.rotation =  Quaternion.Euler(Vector3.up * 180);

        inputEnabled = false;
        // Gravity and dynamics are suspended so the rigidbody does not fight the two-second tween
        // to the rope's position.
        rigidbody.useGravity = false;
        rigidbody.isKinematic = true;

        anim.Play("Climb");
        Go.to(transform, 2, new GoTweenConfig().position(rope.transform.position));

        yield return 2f;

        inputEnabled = true;
        rigidbody.useGravity = true;
        rigidbody.isKinematic = false;

        anim.Play("Idle");
    }
}
