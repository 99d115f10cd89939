using UnityEngine;
using System.Collections;
public class PlayerBjorn : PlayerController
{

	// Use this for initialization
	protected override void Start ()
	{
		base.Start ();

	}
	
	public override void Action () {
		// Reach is 2.5 units. The first matching collider wins, checked as cave, rock, rope.
		Collider[] hit = Physics.OverlapSphere(transform.position, 2.5f);
		
		for (int i = 0; i < hit.Length; i++) {
			Cave cave = hit[i].gameObject.GetComponent<Cave>();
			if (cave != null){
				EnterCave(cave);
				break;
			}
			Rock rock = hit[i].gameObject.GetComponent<Rock>();
			if (rock != null){
				rock.LaunchRock();
				break;
			}

			Rope rope = hit[i].gameObject.GetComponent<Rope>();
			if (rope != null){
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

		GoTween move = Go.to(transform, 0.5f, new GoTweenConfig().position(destination));
		// Shrinking starts 0.25 into the 0.5 move and ends at 0.75, together with the yield below.
		Go.to (transform, 0.5f, new GoTweenConfig().setDelay (0.25f).scale (scale * 0.3f));

		// The cave exit animation starts when the inward move finishes.
		move.setOnCompleteHandler (c => anim.Play ("CaveOut"));

		anim.PlayQueued("Idle");

		
		yield return 0.75f;

		destination = transform.position;
		destination.z = 0f;
		
		model.localRotation = Quaternion.Euler(Vector3.up * 180f);

		move = Go.to(transform, 0.5f, new GoTweenConfig().position(destination));

		// Growing back runs from 0.25 to 0.5, the second half of the move out.
		Go.to(transform, 0.25f, new GoTweenConfig().setDelay (0.25f).scale (scale));
		
		yield return 0.5f;
		
		inputEnabled = true;
		rigidbody.isKinematic = false;
	}
}
