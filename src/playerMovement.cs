/*
 * Moves a fighter with a CharacterController, keeping it turned toward the object tagged Enemy.
 * Each Update either plays a lunge, pushing forward at impulseSpeed scaled by impulseCurve over
 * impulseTime, or moves from the shared InputMngr joystick. A lunge is set up by calling
 * SetImpulseTime and SetImpulseSpeed, then Impulse, which starts it after the given delay.
 */
using UnityEngine; 
using System.Collections; 

public class playerMovement : MonoBehaviour {

	public GameObject dustParticle;
	public ParticleSystem dustParticleSys;
	
	private bool isDead;
	
	private CharacterController controller; 
	private Quaternion rotInitial;
	
	public float minimumDist = 0.5f;
	public float movSpeed=2.3f;
	public int   rotSpeed=5;
	public float gravity= 30;
	private Vector3 moveDirection = Vector3.zero;
	
	private GameObject enemy;
	
	private InputMngr myInputManager;
    private EasyJoystick _inputJoystick;
	private playerStatus myPlayerStatus;
    
    
	// Impulse for moving 
	private bool isImpulseMoving;
	public float impulseSpeed;
	public float impulseTime;
	private float impulseTimeInternal;
	/// <summary>
	/// Keys run from value 0 at time 0 to value 1 at time 1, so by default the lunge speed rises
	/// from zero to full over the lunge.
	/// </summary>
	public AnimationCurve impulseCurve = new AnimationCurve(new Keyframe(1, 1), new Keyframe(0, 0));


	void Start(){
		Init();
	}
		
		
	public void Init (){
		
		// It must exits into scene, drag n' drop
		myInputManager =  GameObject.Find ("InputManager").GetComponent<InputMngr> ();
		
		enemy = GameObject.FindWithTag("Enemy");
		myPlayerStatus = GetComponent<playerStatus>();
		
		rotInitial = transform.rotation;
		
		 // Find Child Joystick
        _inputJoystick  = gameObject.GetComponentInChildren<EasyJoystick>();
       
		controller = GetComponent<CharacterController>();
	}
	
	public void Dust () {
		
		// The first call only spawns the particle prefab 0.5 units along world z and caches it;
		// later calls move it there and emit 20 particles.
		if(dustParticleSys == null)
		{
			GameObject _go = (GameObject)Instantiate(dustParticle, transform.position 
                                                     + new Vector3(0, 0, 0.5f), Quaternion.Euler(-90,0,0));
			dustParticleSys = _go.GetComponent<ParticleSystem>();
		}else{
			dustParticleSys.transform.position =  transform.position + new Vector3(0, 0, 0.5f);
			dustParticleSys.Emit(20);
		}
	}
	

	void Update() {


		if(!isDead)
		{

			// Without an enemy the fighter neither turns nor moves, and the tag lookup is retried
			// each frame.
			if(enemy)
			{
				// Player Rotation
				transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (enemy.transform.position - transform.position), rotSpeed * Time.deltaTime);
			}else{
				enemy = GameObject.FindWithTag("Enemy");
			}
			
			if(myInputManager == null)
			{
				// It must exits into scene, drag n' drop
				myInputManager =  GameObject.Find ("InputManager").GetComponent<InputMngr> ();
			}else if(enemy){
				
				float dist = Vector3.Distance(transform.position, enemy.transform.position );

				
				if(isImpulseMoving)
				{
					// A forward lunge stops as soon as the fighter is within minimumDist of the
					// enemy.
					if(dist < minimumDist && impulseSpeed > 0)
					{
						ForceStopImpulse();
						return;
					}
					
					// The lunge speed follows the curve over the lunge's time. For example,
					// impulseTime 0.4 at 0.1s elapsed evaluates the curve at 0.25.
					moveDirection =  transform.forward * (impulseSpeed * impulseCurve.Evaluate(impulseTimeInternal/impulseTime));
					impulseTimeInternal += Time.deltaTime;
					
					if(impulseTimeInternal > impulseTime)
					{
						ForceStopImpulse();
					}
					
				}else{
					// Pushing forward (positive X) inside minimumDist, or standing up, skips
					// movement for this frame.
					if((myInputManager.joystickValueX > 0 && dist < minimumDist) || myPlayerStatus.isStanding)     // Enemy Front??
						return;

					// Joystick X moves along local forward and Y along local negative X. Gravity
					// is subtracted once per frame, because moveDirection is rebuilt each frame
					// rather than accumulated.
					moveDirection = new Vector3(-myInputManager.joystickValueY, 0, myInputManager.joystickValueX);
					moveDirection = transform.TransformDirection(moveDirection);
					moveDirection *= movSpeed;

					moveDirection.y -= gravity * Time.deltaTime;
				}
				
				controller.Move(moveDirection * Time.deltaTime);

				
			}
		
		}
		
	}
	
	void Dead(bool dead)
	{
		isDead = dead;
	}

	
	public void Impulse(float _impulseDelay)
	{
		StartCoroutine("ActivateImpulse", _impulseDelay);
	}	
		
	
	IEnumerator ActivateImpulse(float _impulseDelay)
	{
		// The lunge starts after the delay; impulseTimeInternal is reset only by SetImpulseTime
		// and ForceStopImpulse.
		yield return new WaitForSeconds (_impulseDelay);
		
		isImpulseMoving = true;
	
	}

	public void SetImpulseTime ( float _impulseTime)
	{
		impulseTime = _impulseTime;
		impulseTimeInternal = 0;
	}	

	public void SetImpulseSpeed ( float _speed)
	{
		impulseSpeed = _speed;
	}
	
	void ForceStopImpulse()
	{
		// Stop imediately
		isImpulseMoving = false;
		impulseTimeInternal = 0;
	}
}
