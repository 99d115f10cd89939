/*
 * Base player component that reads the five keys in controls each frame. They drive the run
 * animation, horizontal force, jumping and the footstep and equipment sounds, and call virtual
 * hooks that subclasses override. A jump clears canJump and any collision sets it again. When
 * inputEnabled is false, Update does nothing at all, including the speed clamp, so coroutines can
 * take over movement.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

    /// <summary>
    /// These values index the controls array, so the keys assigned there must follow this order.
    /// </summary>
    public enum ControlType{
        LEFT, RIGHT, UP, DOWN, ACTION
    }

    [Header("Properties")]
    public Transform model;
    public Animation anim;
    public Rigidbody rigidbody;
    public Collider physicsCollider;
    public Collider interactionCollider;

    [Header("Movement")]
    public float movementSpeed;
    public float jumpSpeed;
    bool running;

    [Header("Audio")]
    public AudioClip footstepsClip;
    public AudioClip equipmentClip;
    protected AudioSource[] audioSources;

    [Header("Inputs")]
    public KeyCode[]            controls = new KeyCode[5];
    public bool                 inputEnabled = true;
    public bool                 canJump = true;
    public bool                 canClimb = true;

    protected virtual void Awake ()
    {
        // Expects at least two AudioSources on the object: index 0 plays footsteps and index 1
        // plays equipment.
        audioSources = GetComponents<AudioSource>();

        audioSources[0].clip = footstepsClip;
        audioSources[1].clip = equipmentClip;
    }
	
    protected virtual void Start () {
	
	}

    protected virtual void Update () {

        if(!inputEnabled)
        {
            return;
        }

        //LEFT
        if(canJump)
        {

            // Run and Idle crossfades on key press and release happen only while grounded.
            // Releasing either key returns to Idle even if the other is still held.
            if (Input.GetKeyDown(controls[(int)ControlType.LEFT]))
            {
                anim.CrossFade("Run", 0.1f);
                running = true;
            }
            if (Input.GetKeyUp(controls[(int)ControlType.LEFT]))
            {
                anim.CrossFade("Idle", 0.1f);
                running = false;
            }

            //RIGHT
            if (Input.GetKeyDown(controls[(int)ControlType.RIGHT]))
            {
                anim.CrossFade("Run", 0.1f);
                running = true;
            }
            if (Input.GetKeyUp(controls[(int)ControlType.RIGHT]))
            {
                anim.CrossFade("Idle", 0.1f);
                running = false;
            }
        }

        // A held key adds force every frame, even in the air, and turns the model to face that
        // way.
        if (Input.GetKey(controls[(int)ControlType.LEFT]))
        {
            rigidbody.AddForce(-transform.right * movementSpeed);

            model.localRotation = Quaternion.Euler(Vector3.up * 270);

            if (!running)
            {
                running = true;
            }

            LeftControl();
        }
        //RIGHT
        if (Input.GetKey(controls[(int)ControlType.RIGHT]))
        {
            rigidbody.AddForce(transform.right * movementSpeed);

            model.localRotation = Quaternion.Euler(Vector3.up * 90);

            if (!running)
            {
                running = true;
            }

            RightControl();
        }

        //UP
        if(Input.GetKeyDown(controls[(int)ControlType.UP]))
        {
            // A jump uses up canJump, but UpControl still runs when jumping is not allowed.
            if(canJump)
            {
                rigidbody.AddForce(transform.up * jumpSpeed);
                canJump = false;

                anim.CrossFade("Jump");
            }
            UpControl();
        }

        //DOWN
        if(Input.GetKeyDown(controls[(int)ControlType.DOWN]))
        {
            DownControl();
        }

        //ACTION
        if(Input.GetKeyDown(controls[(int)ControlType.ACTION]))
        {
            Action();
        }

        // Footsteps start only when grounded, while the equipment sound always starts. Releasing
        // either direction key stops both.
        if(Input.GetKeyDown(controls[(int)ControlType.RIGHT]) || Input.GetKeyDown(controls[(int)ControlType.LEFT]))
        {
            if(canJump)
                audioSources[0].Play();

            audioSources[1].Play();
        }

        if (Input.GetKeyUp(controls[(int)ControlType.RIGHT]) || Input.GetKeyUp(controls[(int)ControlType.LEFT]))
        {
            audioSources[0].Stop();
            audioSources[1].Stop();
        }


        if(Input.GetKeyDown(controls[(int)ControlType.UP]))
        {
            audioSources[0].Stop();
        }
        
        
        // The x velocity is clamped to the range -3 to 3 after forces are applied. For example,
        // 4.2 becomes 3, and y and z are left unchanged.
        Vector3 vel = rigidbody.velocity;

        vel.x = Mathf.Clamp(rigidbody.velocity.x, -3, 3);

        rigidbody.velocity = vel;
	}

    /// <summary>
    /// Any collision counts as landing, including side contacts, which re-enables jumping and
    /// resets the animation to Idle.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if(!canJump)
        {
            canJump = true;
            anim.Play("Idle");
        }
    }

    /// <summary>
    /// These hooks are empty here. LeftControl and RightControl run every frame their key is held,
    /// while Up, Down and Action run once per press.
    /// </summary>
    public virtual void LeftControl()
    {
        
    }

    public virtual void RightControl()
    {
       
    }

    public virtual void UpControl()
    {
       
    }

    public virtual void DownControl()
    {
        
    }

    
    public virtual void Action()
    {
       
    }
}
