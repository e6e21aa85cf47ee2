/*
 * Drives a fighter's Animator from its flag and amount fields. Each LateUpdate either reads the
 * shared InputMngr into those fields (when isIA is false) or, for an AI fighter, leaves them as
 * set from outside or by Attack, then writes every field to the Animator parameter of matching
 * name. The input getters clear a button's down flag once they read it, so one press yields one
 * action. Impact, Covered, EnableKnockDown and Attack set flags and schedule their reset with
 * Invoke, turning them into short pulses that the next LateUpdate forwards. Dead freezes most
 * parameters.
 */
using UnityEngine;
using System;

public class playerAnimationMecanim : MonoBehaviour{
	public bool isIA;
	private AnimationState cover;
	private AnimationState uncover;
	private bool isCovered;
	private bool isDead;
	
	private Animator anim;                                                 // Reference to the Animator component, necessary so it can be accessed during the FixedUpdate() function.
	private AnimatorStateInfo currentBaseState;                            // Used to reference the current state in the animator.


	//Enemic variables
	public float speed;
	public float direction;
	string[] comboKeys1 = new string[] { "punch", "UpperCut", "punchCircle", "Guard" };
	string[] comboKeys2 = new string[]{"UpperCut", "UpperCut", "punch"};
	string[] comboKeys3 = new string[]{"punchCircle", "UpperCut", "Guard", "punchCircle"};
	
	string[] comboKeys4 = new string[] { "punchI", "UpperCutD", "punchCircleI", "Guard" };
	string[] comboKeys5 = new string[]{"UpperCutI", "UpperCutD", "punchI", "punchD", "Guard"};
	string[] comboKeys6 = new string[]{ "punchCircleI",  "UpperCutI", "Guard", "punchCircleD", "UpperCutD"};
	
	[HideInInspector]
	public bool punch;
	[HideInInspector]
	public bool punchLeft;
	[HideInInspector]
	public bool punchRight;

	[HideInInspector]
	public bool kick;
	[HideInInspector]
	public bool kickLeft;
	[HideInInspector]
	public bool kickRight;

	[HideInInspector]
	public float punchAmount;
	[HideInInspector]
	public float kickAmount;
	[HideInInspector]
	public float comboAmount;
	
	[HideInInspector]
	public bool guard;
	[HideInInspector]
	public bool combo;
	[HideInInspector]
	public bool knockdown;
	[HideInInspector]
	public bool hit;
	[HideInInspector]
	public bool hitGuarded;
	[HideInInspector]
	public bool winner;
	[HideInInspector]
	public bool looser;

	/// <summary>
	/// Chooses the input layout: when true, LateUpdate reads buttonStatePro, which has separate
	/// left and right buttons; otherwise it reads buttonState and picks the side at random.
	/// </summary>
	public bool _proController = false;

	public int numCombo = 1;
	
	public InputMngr myInputManager;
	private playerCombat myPlayerCombat;
	private playerStatus myPlayerStatus;
	private KeyComboMngr myComboMngr;

	private float animSpeed = 1f;

	public GameObject BloodSplatter;
	
	/// <summary>
	/// Looks up the scene object named InputManager. Start does not call this, so the field must be
	/// set here or in the Inspector before LateUpdate reads player input.
	/// </summary>
	public void SetInputManager ()
	{
		myInputManager =  GameObject.Find ("InputManager").GetComponent<InputMngr> ();
	}
		
	void Start(){
        

		myPlayerCombat =  GetComponent<playerCombat>();
		myPlayerStatus = GetComponent<playerStatus>();
		myComboMngr = FindObjectOfType<KeyComboMngr>();

        _proController = Singletone<GameManager>.instance.IsProControllerMode();

        SetAllToFalse();
		
		anim = GetComponent<Animator>();                          // Cache the Animator component
		
		// Layer counts other than two keep the weights they were authored with.
		if (anim.layerCount == 2) {
			anim.SetLayerWeight (1, 1f);                          // Set the weight of the second layer (where Point-to animations are found) to maximum.
		}
	}
	
	void LateUpdate(){

		// Retried each frame while null, so a KeyComboMngr added to the scene later is still
		// found.
		if(myComboMngr == null)
		{
			myComboMngr = FindObjectOfType<KeyComboMngr>();
		}

		if(!isDead)
		{

			// While a hit is shown, the action flags are cleared and no input is read, but the
			// parameters below are still written so the Hit and HitGuarded states play.
			if(hit || hitGuarded)
			{
				SetAllToFalse();
			}else if(!isIA)
			{
				direction = GetVerticalAxis();
				speed = GetHorizontalAxis();
				
				guard = GetInputGuard();
				// Guard is read as a held button every frame, so guarding lasts only while the
				// button is held; the value is mirrored into playerStatus.
				isCovered = guard;
				myPlayerStatus.isCovered = guard;
				
				combo = false;
				
				// Side flags are cleared every frame, so an attack parameter stays true for a
				// single frame unless it is set again.
				punchLeft = false;
				punchRight = false;
				kickLeft = false;
				kickRight = false;
				
				// A combo needs the fighter to be able to act, not be standing up, and have over
				// half its stamina. Random.Range with int bounds excludes the maximum, so
				// comboAmount is 1, 2 or 3.
				if(myPlayerCombat.CanAct() && !GetComponent<playerStatus>().isStanding && myPlayerStatus.getStaminaRelative() > 0.5f){
					
					if(_proController)
						combo = GetInputComboPro();
					else
						combo = GetInputCombo();
					
					if(combo)
						comboAmount = UnityEngine.Random.Range(1,4);
				}
				
				// Punches and kicks are read only when no combo fired this frame, so a combo press
				// wins over an attack press in the same frame.
				if(!combo && myPlayerCombat.CanAct() && !GetComponent<playerStatus>().isStanding){
					
					if(_proController)
					{
						// Get Input for Pro controller
	
						int cornerLeftRight = GetInputPunchPro();
						// Punchs
						switch (cornerLeftRight) {
						case 1:
							punchLeft = true;
							punchRight = false;
							break;
						case 2:
							punchLeft = false;
							punchRight = true;
							break;
						default:
							punchLeft = false;
							punchRight = false;
							break;
						}
						// Drawn every frame even without a press; the int range gives 1 to 6,
						// while kickAmount below gives 1 to 4.
						punchAmount = UnityEngine.Random.Range(1,7);
						
						cornerLeftRight = GetInputKickPro();
						// Kicks
						switch (cornerLeftRight) {
						case 1:
							kickLeft = true;
							kickRight = false;
							break;
						case 2:
							kickLeft = false;
							kickRight = true;
							break;
						default:
							kickLeft = false;
							kickRight = false;
							break;
						}
						kickAmount = UnityEngine.Random.Range(1,5);
						
					}else{
						
						//Get Input for controller type UFC
						
						punch = GetInputPunch();
						// The UFC layout has one punch button, so the side is a coin flip:
						// Range(0, 2) yields 0 (left) or 1 (right).
						int cornerLeftRight = UnityEngine.Random.Range(0, 2);
						// Punchs
						if (punch) {
							punchLeft = cornerLeftRight == 0;
							punchRight = cornerLeftRight == 1;
							punchAmount = UnityEngine.Random.Range(1,5);
						} else {
							// The kick button is read only when no punch was pressed, so a kick
							// pressed in the same frame keeps its down flag and is taken on a
							// later frame.
							kick = GetInputKick();
							cornerLeftRight = UnityEngine.Random.Range(0, 2);
							// Kicks
							if (kick) {
								kickLeft = cornerLeftRight == 0;
								kickRight = cornerLeftRight == 1;
								kickAmount = UnityEngine.Random.Range(1,5);
							}
						}	
					} // END of FORKING between UFC and Knockout Controller types
				} else {
					// Cannot Act
					SetAllToFalse();
				}
			}  // END of if(!isIA)
				
				
			// Parameter names must match the Animator Controller's; the amounts are ints drawn
			// above but are sent as floats.
			anim.SetFloat("Speed", speed);
			anim.SetFloat("Direction",direction);
			anim.SetBool("PunchLeft", punchLeft);
			anim.SetBool("PunchRight", punchRight);
			anim.SetBool("KickLeft", kickLeft);
			anim.SetBool("KickRight", kickRight);
			anim.SetFloat("PunchAmount", punchAmount);
			anim.SetFloat("KickAmount", kickAmount);
			anim.SetFloat("ComboAmount", comboAmount);
			anim.SetBool("Knockdown", knockdown);
			anim.SetBool("Guard", guard);
			anim.SetBool("Combo", combo);
			anim.SetBool("Hit", hit);
			anim.SetBool("HitGuarded", hitGuarded);
			anim.SetBool("Winner", winner);
			anim.SetBool("Looser", looser);

		}
		else
		{
			//Player is DEAD
			direction = 0;
			speed = 0;

			// A dead fighter has its motion, attack, hit and guard parameters zeroed, while
			// ComboAmount, Winner and Looser keep their values so those states still respond.
			anim.SetFloat("Speed", 0);
			anim.SetFloat("Direction",0);
			anim.SetBool("PunchLeft", false);
			anim.SetBool("PunchRight", false);
			anim.SetBool("KickLeft", false);
			anim.SetBool("KickRight", false);
			anim.SetFloat("PunchAmount", 0f);
			anim.SetFloat("KickAmount", 0f);
			anim.SetFloat("ComboAmount", comboAmount);
			anim.SetBool("Knockdown", false);
			anim.SetBool("Guard", false);
			anim.SetBool("Combo", false);
			anim.SetBool("Hit", false);
			anim.SetBool("HitGuarded", false);
			anim.SetBool("Winner", winner);
			anim.SetBool("Looser", looser);
		}


	} // END of LateUpdate()
	
	float GetHorizontalAxis ()
	{
		 // Joystick X feeds Speed here and forward motion in playerMovement; Y feeds Direction.
		 return myInputManager.joystickValueX;
	}
	
	float GetVerticalAxis ()
	 {
		 return myInputManager.joystickValueY;
	}
	
	bool GetInputPunch ()
	{
		
		bool pressed = false;
		
		if(myPlayerCombat.CanAct())
		{
		
			// Consumes the press: clearing down stops the same press from being reported again
			// next frame. In the UFC layout, index 1 is punch, 2 is kick and 3 is combo.
			pressed  = myInputManager.buttonState[1].down;
			
			if(pressed)
				myInputManager.buttonState[1].down = false;
			
			
		}
		
		return pressed;
		

	}
	
	bool GetInputKick ()
	{
		
		bool pressed = false;
		
		if(myPlayerCombat.CanAct())
		{
		
			pressed  = myInputManager.buttonState[2].down;
			
			if(pressed)
				myInputManager.buttonState[2].down = false;
		}
		
		return pressed;
		
	}

	bool GetInputCombo ()
	{
		
		bool pressed = false;
		
		if(myPlayerCombat.CanAct())
		{
		
			pressed  = myInputManager.buttonState[3].down;
			
			if(pressed)
				myInputManager.buttonState[3].down = false;
		}
		
		return pressed;
		
	}

	bool GetInputComboPro ()
	{
		
		bool pressed = false;
		
		if(myPlayerCombat.CanAct())
		{
		
			pressed  = myInputManager.buttonStatePro[5].down;
				
			// Input Reseting
			if(pressed)
				myInputManager.buttonStatePro[5].down = false;
			
		}
		
		return pressed;
		
	}
		
	int GetInputPunchPro ()
	{
		
		int side= 0; 
		
		if(myPlayerCombat.CanAct())
		{
		
			// Left (index 1) wins over right (index 2) if both are down, giving 1 for left, 2 for
			// right and 0 for none. Both flags are cleared once either is taken, so the other
			// press is dropped rather than queued.
			side  = myInputManager.buttonStatePro[1].down ? 1 : 0;
			
			if(side == 0)
				side  = myInputManager.buttonStatePro[2].down ? 2 : 0;
			
			
			
			// Input Reseting
			if(side > 0)
			{
				myInputManager.buttonStatePro[1].down = false;
				myInputManager.buttonStatePro[2].down = false;
			}
		}
		
		return side;
		
	}
	
	
		int GetInputKickPro ()
	{
		
		int side= 0; 
		
		if(myPlayerCombat.CanAct())
		{
		
			// Same scheme on indices 3 (left) and 4 (right).
			side  = myInputManager.buttonStatePro[3].down ? 1 : 0;
			
			if(side == 0)
				side  = myInputManager.buttonStatePro[4].down ? 2 : 0;
			
			// Input Reseting
			if(side > 0)
			{
				myInputManager.buttonStatePro[3].down = false;
				myInputManager.buttonStatePro[4].down = false;
			}
		}
		
		return side;
		
	}
	
	
	bool GetInputGuard ()
	{
		
		bool pressed= false; 
		
		if(myPlayerCombat.CanAct())
		{
		
			// Guard uses press (held) rather than down, and either layout's guard button counts;
			// both down flags are cleared so a guard tap does not linger.
			pressed  = myInputManager.buttonState[0].press;
			
			// In case UFC button is not pressed by don't know, check if arcade button is pressed also
			if(!pressed)
				pressed  = myInputManager.buttonStatePro[0].press;
			
			if(pressed)
			{
				myInputManager.buttonState[0].down = false;
				myInputManager.buttonStatePro[0].down = false;
			}
				
			
		}
		
		return pressed;	
	}
	
	
	// Animation Events CALLERS
	
	public void EnableKnockDown(){
		

        // A guarding fighter ignores the knockdown. Otherwise pending hits are cleared, Knockdown
        // stays true for 0.2 s, and playerStatus.EnableStanding is called with 2.5.
        knockdown = true;
        
        if (guard)
        {
            knockdown = false;
            return;
        }
        SetAllToFalse();
        DisableHit();
        
        Invoke("DisableKnockDown", .2f);

		GetComponent<playerStatus> ().EnableStanding(2.5f);

	}
	
	void DisableKnockDown(){
		knockdown = false;
	}
	
	void Attack (string attackType)
	{
			
		// Clears all flags and raises the one named by attackType; the Invoke clears it again
		// after 0.1 s, so the attack is a short pulse. An unknown name only clears. SetAllToFalse
		// does not reset combo.
		SetAllToFalse();
        
        Invoke("SetAllToFalse", 0.1f);
			
		switch (attackType)
		{
			
			case "PunchLeft":
				punchAmount = UnityEngine.Random.Range(1,7);
				punchLeft = true;
			break;
			
			case "PunchRight":
				punchAmount = UnityEngine.Random.Range(1,7);
				punchRight = true;
			break;
			
			case "KickLeft":
				kickAmount = UnityEngine.Random.Range(1,5);
				kickLeft = true;
			break;
			
			case "KickRight":
				kickAmount = UnityEngine.Random.Range(1,5);
				kickRight = true;
			break;
			
			case "Combo":
				comboAmount = 1;
				combo = true;
			break;
			
			
		}

	}
	
	void Impact(string hitType){
		
		// When the fighter can act, a covered fighter gets HitGuarded and an uncovered one gets
		// Hit; if it cannot act, neither is set. isCovered is then cleared, so one guard absorbs
		// one impact.
		if(!isDead)
		{
			hit = false;
			hitGuarded = false;
			// Process Damage if there is no collision and it's not blocked
			if(myPlayerCombat.CanAct())
			{
				hit = !isCovered;
				hitGuarded = isCovered;
			}
			
			
			isCovered = false;
			
			int cornerLeftRight = UnityEngine.Random.Range(0, 2);
			
			// A blood splatter is spawned and parented on every impact, whether blocked or not, at
			// a fixed local offset.
			GameObject _go = (GameObject)Instantiate( BloodSplatter, transform.position, Quaternion.identity );
			_go.transform.parent = transform;
			_go.transform.localPosition = new Vector3(0, 0.6f,-0.07f);
			_go.transform.localEulerAngles = new Vector3(0, 0, 0);
	
			// A clean Hit pulse lasts 0.05 s; a guarded or unset one lasts 0.5 s.
			if(hit)
			{
				Invoke("DisableHit", 0.05f);
			}else {
				Invoke("DisableHit", 0.5f);		
			}
		}
	}
	
	void DisableHit()
	{
		hit = false;
		hitGuarded = false;
	}
	
	/// <summary>
	/// Combo, knockdown, hit and the amount fields are left unchanged here.
	/// </summary>
	public void SetAllToFalse (){
		punchLeft = false;
		punchRight = false;
		kickLeft = false;
		kickRight = false;
		guard = false;
		isCovered = false;
	}

	void Covered(float delay)
	{


		// Only a call made while uncovered takes effect. Guard is dropped 0.05 s before the delay
		// ends, so a delay of 0.5 clears it at 0.45 s.
		if (!isCovered)
        {
            Invoke("SetAllToFalse", delay - 0.05f);
			
			guard = true;
			isCovered = true;
		}
		
	}
	
	void Uncovered(){
	
			if(isCovered)
			{
				
				guard = false;
				isCovered = false;
			}
	}
	
	/// <summary>
	/// While isDead is true, LateUpdate skips input and writes the frozen parameter set.
	/// </summary>
	void Dead(bool dead)
	{
		isDead = dead;
	}
	
	
	/// <summary>
	/// Only logs the button name.
	/// </summary>
	void On_ButtonPress (string buttonName)
	{
		Debug.Log(buttonName );
	}
		
}
