using UnityEngine;

/// <summary>
/// Turns the flags set by AiMecanimScript into Animator parameters once per frame, after Update has
/// moved the character.
/// </summary>
public class AiAnimationMecanim : MonoBehaviour
{
	private Animator anim;								// Reference to the animator component.
	private AnimatorStateInfo currentBaseState;			// Reference to the current state of the animator, used for transition rules.
	private CharacterController controller;
	private AiMecanimScript AIScript;

	private bool isDead = false;

	public bool walking = false;
	private bool isCovered = false;

	public float speed = 0;
	public float direction = 0;
	private float animSpeed = 1f;
		
	[HideInInspector]
	public bool punch = false;
	[HideInInspector]
	public bool punchLeft = false;
	[HideInInspector]
	public bool punchRight = false;
	[HideInInspector]
	public bool kick = false;
	[HideInInspector]
	public bool kickLeft = false;
	[HideInInspector]
	public bool kickRight = false;
	[HideInInspector]
	public float punchAmount = 0;
	[HideInInspector]
	public float kickAmount = 0;
	[HideInInspector]
	public float comboAmount = 0;
	[HideInInspector]
	public bool guard = false;
	[HideInInspector]
	public bool combo = false;
	[HideInInspector]
	public bool hit = false;
	[HideInInspector]
	public bool hitGuarded = false;
	[HideInInspector]
	public bool winner = false;
	[HideInInspector]
	public bool looser = false;

	public GameObject BloodSplatter;
	[HideInInspector]
	public bool knockDown = false;

	// At startup get the references to the relevant components.
	void Start () 
	{
		// First get all the triggers and set them to false to avoid any problem when starting
		SetAllToFalse();
		
		anim = GetComponent<Animator>();
		// If the controller has a second layer, it gets full weight. A single-layer controller is
		// left as it is.
		if(anim.layerCount == 2)
		{
			anim.SetLayerWeight(1, 1);
		}

		// Set controller object
		controller = GetComponent<CharacterController>();
		AIScript = GetComponent<AiMecanimScript>();
	}

	// Run at the end of the update
	void LateUpdate()
	{
		// Movement
		if(!isDead)
		{
			// Speed comes from the controller's real z velocity, negated, and only while walking.
			// Its sign is then forced to match isMovingForward. For example, moving forward with z
			// velocity 1.5 gives -1.5, which is flipped to 1.5.
			speed = walking == true ? -controller.velocity.z : 0;

			if(AIScript.isMovingForward && speed < 0)
			{
				speed = Mathf.Abs(speed);
				
			}else if(!AIScript.isMovingForward && speed > 0)
			{
				speed = -speed;
			}
			
			direction = 0;
			
			// Once a round is decided, locomotion is frozen while Winner or Looser plays.
			if(winner || looser)
			{
				walking = false;
				speed = 0;
				direction = 0;
			}
			
			// Send all parameters to animator controller
			anim.SetFloat("Speed", speed);
			anim.SetFloat("Direction", direction);
			anim.SetBool("Knockdown", knockDown);
			anim.SetBool("PunchLeft", punchLeft);
			anim.SetBool("PunchRight", punchRight);
			anim.SetBool("KickLeft", kickLeft);
			anim.SetBool("KickRight", kickRight);
			anim.SetBool("Combo", combo);
			anim.SetFloat("PunchAmount", punchAmount);
			anim.SetFloat("KickAmount", kickAmount);
			anim.SetFloat("ComboAmount", comboAmount);
			anim.SetBool("Guard", guard);
			anim.SetBool("Hit", hit);
			anim.SetBool("HitGuarded", hitGuarded);
			anim.SetBool("Winner", winner);
			anim.SetBool("Looser", looser);
			
			anim.speed = animSpeed;								// Set the speed of the animator.
			currentBaseState = anim.GetCurrentAnimatorStateInfo(0);	// Set the current currentState to the current state on layer 0
		}else
		{
			// While dead, every action parameter is held off. Winner and Looser still pass through
			// so the end-of-round animation can play.
			walking = false;
			anim.SetFloat("Speed", 0);
			anim.SetFloat("Direction", 0);
			anim.SetBool("Knockdown", false);
			anim.SetBool("PunchLeft", false);
			anim.SetBool("PunchRight", false);
			anim.SetBool("KickLeft", false);
			anim.SetBool("KickRight", false);
			anim.SetBool("Combo", false);
			anim.SetFloat("PunchAmount", 0);
			anim.SetFloat("KickAmount", 0);
			anim.SetFloat("ComboAmount", 0);
			anim.SetBool("Guard", false);
			anim.SetBool("Hit", false);
			anim.SetBool("HitGuarded", false);
			anim.SetBool("Winner", winner);
			anim.SetBool("Looser", looser);
		}
	}
	
	// Knockdown
	public void EnableKnockDown()
	{
		// First cancel every move and disable hit state
		if(guard)
		{
			// A guarding enemy cannot be knocked down.
			return;
		}
		
		knockDown = true;
		SetAllToFalse();
		DisableHit();
		// Knockdown is only a 0.2 s pulse for the animator. The 2.5 s lock on decisions is kept by
		// AiMecanimScript.
		Invoke("DisableKnockDown", 0.2f);
		
		GetComponent<AiMecanimScript>().EnableStanding(2.5f);
	}
	
	void DisableKnockDown()
	{
		knockDown = false;
	}
	
	// Set all attack animations to false
	public void SetAllToFalse()
	{
		punchLeft = false;
		punchRight = false;
		kickLeft = false;
		kickRight = false;
		guard = false;
		isCovered = false;
		combo = false;
	}
	
	// Attack with animation
	public void Attack(string attackType)
	{
		SetAllToFalse();
		// Attack flags are pulses, cleared after 0.2 s so that each call fires one animation. An
		// unknown name leaves every flag off.
		Invoke("SetAllToFalse", 0.2f);
		
		switch(attackType)
		{
			case "PunchLeft":
				punchLeft = true;
				break;
			case "PunchRight":
				punchRight = true;
				break;
			case "KickLeft":
				kickLeft = true;
				break;
			case "KickRight":
				kickRight = true;
				break;
			case "Combo":
				combo = true;
				break;
			default:
				break;
		}
	}
	
	// Hit/Impacted
	void Impact(string hitType)
	{
		if(!isDead)
		{
			hit = false;
			hitGuarded = false;
			punchLeft = false;
			punchRight = false;
			kickLeft = false;
			kickRight = false;
			guard = false;
			combo = false;
			
			// Exactly one of hit and hitGuarded is set, and a single impact uses up the cover.
			hit = !isCovered;
			hitGuarded = isCovered;
			
			isCovered = false;
			
			int takeDamageFront = UnityEngine.Random.Range(0,2);
			// Half of the impacts spawn a blood splatter, parented here so it follows the body.
			int makeHoleInHead = UnityEngine.Random.Range(0,2);
			
			if(makeHoleInHead == 0)
			{
				GameObject fx = (GameObject)Instantiate(BloodSplatter, gameObject.transform.position, Quaternion.identity);
				fx.transform.parent = this.transform;
				fx.transform.localPosition = new Vector3(0.0f, 0.6f, -0.07f);
				fx.transform.localEulerAngles = new Vector3(0,0,0);
			}
			
			Invoke("DisableHit", 0.05f);
		}
	}
	
	void DisableHit()
	{
		hit = false;
		hitGuarded = false;
	}
	
	// Covered
	void Covered(float delay)
	{
		// Only the first call while uncovered starts a guard. SetAllToFalse also clears guard and
		// isCovered, so the guard ends 0.05 s before the delay runs out. With the 0.95 passed by
		// the caller, it drops at 0.9 s.
		if(isCovered == false)
		{
			// Disable attacks
			Invoke("SetAllToFalse", delay - 0.05f);
			
			guard = true;
			isCovered = true;
		}
	}
	
	void Uncovered()
	{
		if(isCovered == true)
		{
			// The guard's pending reset is dropped with it, so it cannot end a later guard.
			CancelInvoke("SetAllToFalse");
			guard = false;
			isCovered = false;
		}
	}
	
	public bool IsCovered()
	{
		return isCovered;
	}
	
	// Dead
	void Dead(bool dead)
	{
		// Set through SendMessage from AiMecanimScript, both on KO and in resetLife.
		this.isDead = dead;
	}
}
