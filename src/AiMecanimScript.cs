/*
 * Drives an enemy fighter each frame: it turns toward the object tagged Player, picks a movement
 * state and a guard choice on separate countdown timers, walks with the CharacterController and
 * starts attacks through AiAnimationMecanim, which turns its flags into Animator parameters. A
 * started attack is resolved later in AttackSuccessfull, which measures the distance again and
 * sends Impact, Damage and impulse messages to the player. Life, stamina and death are kept here
 * and broadcast with SendMessage so the animation component follows along. resetLife has to run
 * before the first Update, because it sets the maxima that stamina regeneration clamps to and the
 * relative getters divide by.
 */
using UnityEngine;
using System.Collections;

public class AiMecanimScript : MonoBehaviour
{
	// Players references
	GameObject player;
	
	// Status
	float maxLife, maxStamina;
	
	// Enemy currentState
	public enum enemyState
	{
		offensive,
		defensive,
		idle
	}
	/// <summary>
	/// Selects which behaviour Update runs; idle runs none, so the enemy only turns, guards and
	/// attacks in place.
	/// </summary>
	private enemyState currentState;
	private AiAnimationMecanim iaAnimationScript;
	/// <summary>
	/// Countdowns in seconds for the next attack, state change and guard choice; MakeDecisions
	/// lowers each by Time.deltaTime and unlocks the matching can-flag once it runs out.
	/// </summary>
	private float timeForNextAttack;
	private float timeForNextState;
	private float timeForNextAction;
	/// <summary>
	/// Set by Attack and read later by AttackSuccessfull, so the hit that is resolved matches the
	/// animation that was started.
	/// </summary>
	private string hitType;
	public float life = 100;
	public float stamina = 100;
	private bool isDead = false;
	public bool isCovered = false;
	public float movSpeed = 2.3f;
	public int rotSpeed = 5;
	public float gravity = 30.0f;
	/// <summary>
	/// AiAnimationMecanim uses this to sign the walk speed it gives the Animator: positive while
	/// advancing, negative while backing off.
	/// </summary>
	public bool isMovingForward = true;
	public int comboPercent = 10;
	public int staminaRecuperationFactor = 5;
	/// <summary>
	/// Reach in world units: attacks start only inside it, Offensive stops advancing at half of it,
	/// and a combo connects up to one unit beyond it.
	/// </summary>
	public float attackLenght = 1.95f;
	private float damageCaused;
	public float damagePunch = 2f;
	public float damageKick = 2f;
	public float damageCombo1 = 5f;
	
	// Stand after knockdown
	public bool isStanding = false;
	
	// Inputs
	private bool canAttack = true;
	/// <summary>
	/// Seconds added to timeForNextAttack after each attack.
	/// </summary>
	public float attackRatio = 1;
	
	private bool canChangeState = true;
	public float changeStateRatio = 1;
	
	private bool canChangeAction = true;
	/// <summary>
	/// Guard delay set after an attack, in place of the usual one second.
	/// </summary>
	public float actionRatio = 1;
	
	
	// Controller references
	private CharacterController controller;
	private Vector3 moveDirection = Vector3.zero;
	private Quaternion rotInitial;
	
	// LevelManager Reference
	LevelManager levelManagerScript;
	
	// SFX
	public AudioClip attackMissed;
	public AudioClip attackLeft;
	public AudioClip attackRight;
	
	public GameObject dustParticle;
	public ParticleSystem dustParticleSys = null;

	
	// Enable standing
	public void EnableStanding(float _time)
	{
		// While isStanding is true, Update skips all decisions and movement until ReturnToCombat
		// clears it.
		isStanding = true;
		StartCoroutine("ReturnToCombat", _time);
	}
	
	IEnumerator ReturnToCombat(float _time)
	{
		yield return new WaitForSeconds(_time);
		isStanding = false;
		// Reset because Update keeps adding changeStateRatio on every standing frame; without this
		// the enemy would stay idle long after standing ends.
		timeForNextState = 0;
	}
	
	// Run at startup
	void Start()
	{
		Init();
	}
	
	// If enemy has ready to attack
	public bool CanAttack()
	{
		return canAttack;
	}
	
	// Initialize the object
	public void Init()
	{
		// Set the reference objects
		controller = GetComponent<CharacterController>();
		player = GameObject.FindWithTag("Player");

		if(GameObject.FindGameObjectWithTag("LevelManager") != null)
		{
			levelManagerScript = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();
		}
		
		iaAnimationScript = transform.GetComponent<AiAnimationMecanim>();
		currentState = enemyState.idle;
	}
	
	
	public void Dust()
	{
		if(dustParticleSys == null)
		{
			// The first call only creates the effect; later calls move the stored system half a
			// unit along world z from the enemy and emit 20 particles.
			GameObject dust = (GameObject)Instantiate(dustParticle, gameObject.transform.position + new Vector3(0, 0, 0.5f), Quaternion.Euler(-90, 0, 0));
			
			dustParticleSys = dust.GetComponent<ParticleSystem>();
		}else
		{
			dustParticleSys.transform.position = gameObject.transform.position + new Vector3(0, 0, 0.5f);
			dustParticleSys.Emit(20);
		}
	}
	
	void Update()
	{
		// Searched every frame until found, so a LevelManager created after Start is still picked
		// up.
		if(levelManagerScript == null && GameObject.FindGameObjectWithTag("LevelManager") != null)
		{
			levelManagerScript = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();
		}
		
		if(!isDead && !isStanding)
		{
			// Regenerate the stamina
			RegenerateStamina();

			// Look to the player and make decisions
			if(player)
			{
				// Slerp by rotSpeed * deltaTime covers a share of the remaining angle each frame,
				// e.g. 5 * 0.016 = 0.08 at 60 fps, so the turn eases in instead of snapping.
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(player.transform.position - transform.position), rotSpeed * Time.deltaTime);
			}
			MakeDecisions();

			// States
			switch(currentState)
			{
				case enemyState.idle:
					break;
				case enemyState.offensive:
					Offensive();
					break;
				case enemyState.defensive:
					Defensive();
					break;
			}
		}else if(isStanding)
		{
			// Set idle state
			currentState = enemyState.idle;
			timeForNextState += changeStateRatio;
			iaAnimationScript.walking = false;
			canChangeState = false;
		}
	}
	
	// Decisions
	void MakeDecisions()
	{
		// Choose next movement
		// Provide time to change their movement so th user can anticipate
		if(timeForNextState > 0)
		{
			timeForNextState -= Time.deltaTime;
			canChangeState = false;
		}else
		{
			timeForNextState = 0;
			canChangeState = true;
		}
		
		if(canChangeState)
		{	
			// Change the state after delay
			int state = UnityEngine.Random.Range(1,10);
			
			// Range with ints excludes the top, so state is 1 to 9: idle 1 in 9, defensive 1 in 9,
			// offensive 7 in 9; defensive holds for half the usual time.
			if(state == 1)
			{
				currentState = enemyState.idle;
				iaAnimationScript.walking = false;
				timeForNextState += changeStateRatio;
			}else if(state == 2)
			{
				currentState = enemyState.defensive;
				iaAnimationScript.walking = true;
				timeForNextState += changeStateRatio * 0.5f;
			}else if(state >= 3)
			{
				currentState = enemyState.offensive;
				iaAnimationScript.walking = true;
				timeForNextState += changeStateRatio;
			}
		}
		
		// Choose next action
		// Provide time to change their movement so th user can anticipate
		if(timeForNextAction > 0)
		{
			timeForNextAction -= Time.deltaTime;
			canChangeAction = false;
		}
	
		// Only a negative timer unlocks a new guard choice, so the starting zero keeps the initial
		// canChangeAction of true.
		if(timeForNextAction < 0)
		{
			timeForNextAction = 0;
			canChangeAction = true;
		}
		
		if(canChangeAction)
		{
			// Change the state after delay
			int action = UnityEngine.Random.Range(1,11);
			
			// action is 1 to 10, so the enemy drops its guard 6 times in 10 and raises it 4 times
			// in 10, each choice holding one second.
			if(action < 7)
			{
				timeForNextAction = 1;
				gameObject.SendMessage("Uncovered");
				isCovered = false;
				
			}else
			{
				timeForNextAction = 1;
				// SendMessage reaches every component with this method name, including
				// AiAnimationMecanim, whose Covered uses the 0.95 to schedule its own attack reset
				// 0.9 seconds later.
				gameObject.SendMessage("Covered", (timeForNextAction - 0.05f));
				isCovered = true;
			}
		}
		
		// Because of >=, a zero timer still counts down one frame, so canAttack turns true only
		// once the timer is negative.
		if(timeForNextAttack >= 0)
		{
			timeForNextAttack -= Time.deltaTime;
			canAttack = false;
		}else
		{
			timeForNextAttack = 0;
			canAttack = true;
		}

		// Attacks only while unguarded, and an attack pushes the next guard choice out to
		// actionRatio.
		if(!isCovered && canAttack)
		{
			// Attack
			float distance = Vector3.Distance(transform.position, player.transform.position);
			if(distance < attackLenght)
			{
				Attack();
				timeForNextAction = actionRatio;
			}
		}
	}
	
	// Covered
	void Covered()
	{
		isCovered = true;
	}
	
	void Uncovered()
	{
		isCovered = false;
	}

	// Offensive behavior
	void Offensive()
	{		
		// First check if the enemy hasn't received any punch etc..
		if(GetComponent<AIKickback>().IsImpulseMoving())
		{
			return;
		}
		
		float distance = Vector3.Distance(this.gameObject.transform.position, player.transform.position);
		// With attackLenght 1.95 the enemy stops advancing once within 0.975 units, inside its
		// reach.
		if(distance > (attackLenght * 0.5f))
		{
			// Move forward
			isMovingForward = true;
			moveDirection = transform.TransformDirection(Vector3.forward);
			moveDirection *= movSpeed;
			moveDirection.y -= gravity * Time.deltaTime;
			controller.Move(moveDirection * Time.deltaTime);
		}
	}
	
	// Defensive behavior
	void Defensive()
	{
		// First check if the enemy hasn't received any punch etc..
		if(GetComponent<AIKickback>().IsImpulseMoving())
		{
			return;
		}
		// Tells AiAnimationMecanim to play the walk backwards.
		isMovingForward = false;
		moveDirection = transform.TransformDirection(-Vector3.forward);
		moveDirection *= movSpeed;
		moveDirection.y -= gravity * Time.deltaTime;
		controller.Move(moveDirection * Time.deltaTime);
	}
	
	// Attack
	void Attack()
	{
		bool isCombo = false;
		hitType = string.Empty;
		
		// Check if combo attack
		float comboChance = UnityEngine.Random.Range(0f, 1f);
		// comboPercent 10 gives a threshold of 0.1; a combo also needs more than half the stamina.
		if(comboChance <= (comboPercent * 0.01f) && getStaminaRelative() > 0.5f)
		{
			isCombo = true;
			hitType = "Combo";
		}
		
		if(isCombo == false)
		{
			// take a random type of attack
			int attackType = UnityEngine.Random.Range(1,5);
			// attackType is 1 to 4, one value per basic attack.
			if(attackType == 1)
			{
				hitType = "PunchLeft";
			}else if(attackType == 2)
			{
				hitType = "PunchRight";
			}else if(attackType == 3)
			{
				hitType = "KickLeft";
			}else if(attackType == 4)
			{
				hitType = "KickRight";
			}
		}
		
		if(iaAnimationScript == null)
		{
			iaAnimationScript = GetComponent<AiAnimationMecanim>();
		}
		
		// Sets the single attack flag, which AiAnimationMecanim clears after 0.2 seconds; the
		// variant numbers below are whole values, punch 1 to 6, kick 1 to 4, combo 1 to 3.
		iaAnimationScript.Attack(hitType);
		
		// Randomize the animation
		iaAnimationScript.punchAmount = UnityEngine.Random.Range(1, 7);
		iaAnimationScript.kickAmount = UnityEngine.Random.Range(1, 5);
		iaAnimationScript.comboAmount = UnityEngine.Random.Range(1, 4);
		
		// Added rather than assigned, so delay left over from Impact carries into the next wait.
		timeForNextAttack += attackRatio;
	}
	
	public void AttackMotionFinished()
	{
		AttackSuccessfull();
	}
	
	public void AttackSuccessfull()
	{
		// If no player
		if(player == null)
		{
			// With no player the attack counts as a miss, and the player is looked up again for
			// the next one.
			player = GameObject.FindWithTag("Player");
			
			audio.PlayOneShot(attackMissed);
			
			return;
		}
		
		// Check distance
		float distance = Vector3.Distance(this.gameObject.transform.position, player.transform.position);
		
		bool hitSuccess = false;
		
		// Extra reach that applies only to the combo.
		float distanceInc = 1f;
		
		if(hitType == "PunchLeft" || hitType == "PunchRight")
		{
			if(distance <= attackLenght)
			{	
				// Debug user info
				if(Singletone<LevelManager>.instance != null)
					Singletone<LevelManager>.instance.debugPanel("\n" + distance.ToString() + " - " + attackLenght.ToString(), true);
				
				damageCaused = damagePunch;
				// Each message reaches every component on the player with that method; the
				// attacker then pays 1.5 times the damage in stamina, e.g. a punch of 2 costs 3.
				player.SendMessage("Impact", hitType);
				player.SendMessage("Damage", damageCaused);
				player.SendMessage("SetImpulseSpeed", -5);
				player.SendMessage("SetImpulseTime", 0.1f);
				player.SendMessage("Impulse", 0.1f);
				LoseStamina(damagePunch * 1.5f);
				
				audio.PlayOneShot(attackLeft);
				
				hitSuccess = true;
			}else
			{
				audio.PlayOneShot(attackMissed);
			}
		}else if(hitType == "KickLeft" || hitType == "KickRight")
		{
			if(distance <= attackLenght)
			{	
				// Debug user info
				if(Singletone<LevelManager>.instance != null)
					Singletone<LevelManager>.instance.debugPanel("\n" + distance.ToString() + " - " + attackLenght.ToString(), true);
				
				damageCaused = damageKick;
				player.SendMessage("Impact", hitType);
				player.SendMessage("Damage", damageCaused);
				player.SendMessage("SetImpulseSpeed", -5);
				player.SendMessage("SetImpulseTime", 0.1f);
				player.SendMessage("Impulse", 0.1f);
				LoseStamina(damageKick * 1.5f);
				
				audio.PlayOneShot(attackLeft);
				
				hitSuccess = true;
			}else
			{
				audio.PlayOneShot(attackMissed);
			}
		}else if(hitType == "Combo")
		{
			if(distance <= (attackLenght + distanceInc))
			{
				// Debug user info
				if(Singletone<LevelManager>.instance != null)
					Singletone<LevelManager>.instance.debugPanel("\n" + distance.ToString() + " - " + attackLenght.ToString(), true);
				
				damageCaused = damageCombo1;
				player.SendMessage("Impact", hitType);
				player.SendMessage("Damage", damageCaused);
				player.SendMessage("SetImpulseSpeed", -5);
				player.SendMessage("SetImpulseTime", 0.2f);
				player.SendMessage("Impulse", 0.1f);
				LoseStamina(damageCombo1 * 1.5f);

				audio.PlayOneShot(attackRight);
				
				hitSuccess = true;
				
				// Slows time only for a combo that lands.
				StartCoroutine("BulletTime", 0.2f);
			}else
			{
				StartCoroutine("BulletTimeFailed", 0.2f);
				audio.PlayOneShot(attackMissed);
			}
		}
		
		// Increase successful hits
		if(levelManagerScript != null)
		{
			levelManagerScript.AddHit("enemy");
		}
		
		// Check for ko
		int chance = UnityEngine.Random.Range(0, 8);
		// Range(0, 8) gives 0 to 7, so a landed hit on an unguarded player knocks down 1 time in
		// 8; the enemy then stands for 2.5 seconds too, waiting while the player is down.
		if(!player.GetComponent<playerStatus>().isCovered && chance < 1 && hitSuccess)
		{
			// Impulse the player
			player.SendMessage("SetImpulseSpeed", -10);
			player.SendMessage("SetImpulseTime", 0.25f);
			player.SendMessage("Impulse", 0.1f);
			player.GetComponent<playerAnimationMecanim>().EnableKnockDown();
			
			// Send the player to knock down for 2 sec or more
			float standingTime = 2.5f;
			EnableStanding(standingTime);
		}
	}
	
	// Bullet time for a percentage of sec
	IEnumerator BulletTime(float _time)
	{
		// WaitForSeconds runs on scaled time, so 0.2 seconds at scale 0.4 lasts 0.5 real seconds;
		// the failed version at 0.5 lasts 0.4.
		Time.timeScale = 0.4f;
		yield return new WaitForSeconds(_time);
		Time.timeScale = 1f;
	}
	
	IEnumerator BulletTimeFailed(float _time)
	{
		Time.timeScale = 0.5f;
		yield return new WaitForSeconds(_time);
		Time.timeScale = 1f;
	}
	
	// Impact from a punch etc
	void LoseLife(float amount)
	{
		// If hes covered
		float damage;
		// Guarding cuts life loss to a fifth but still drains stamina: an amount of 10 costs 2
		// life and 10 stamina when covered, 10 life and 50 stamina when not.
		if(isCovered)
		{
			damage = amount / 5f;
			LoseStamina(amount);
		}else
		{
			damage = amount;
			LoseStamina(amount * 5);
			
			// Increase successful hits
			if(levelManagerScript != null)
				levelManagerScript.AddSuccessfulHit("player");
		}
		
		life -= damage;
		
		// Check for ko
		if(life <= 0)
		{
			life = 0;
			isDead = true;
			// Broadcast so this script's Dead reports the KO and AiAnimationMecanim zeroes its
			// Animator parameters.
			gameObject.SendMessage("Dead", true);
		}
	}
	
	void Dead(bool dead)
	{
		this.isDead = dead;
		
		if(dead && levelManagerScript != null)
		{
			levelManagerScript.KO("enemy");
		}
	}
	
	void Impact()
	{
		// If kicked or punched, the enemy will takes s
		timeForNextAttack += attackRatio * 0.5f;
		// A hit pushes the next attack back by half attackRatio; if that reaches the player's own
		// attackRatio, 2 times in 3 it is cut to just under it. With both ratios at 1, 0.6 becomes
		// 1.1 and then 0.9.
		if(timeForNextAttack >= player.GetComponent<playerCombat>().attackRatio)
		{
			// Maybe the enemy will restart their action
			int doAttack = UnityEngine.Random.Range(0, 3);
			if(doAttack < 2)
			{
				timeForNextAttack = player.GetComponent<playerCombat>().attackRatio - 0.1f;
			}
		}
	}
	
	// If the enemy has his stamina down
	void RegenerateStamina()
	{
		// Regenerate
		stamina += Time.deltaTime * staminaRecuperationFactor;
		// maxStamina stays 0 until resetLife runs, and until then this clamp holds stamina at 0.
		stamina = Mathf.Clamp(stamina, 0, maxStamina);
	}
	
	void LoseStamina(float amount)
	{
		stamina -= amount;
		
		if(stamina < 0)
		{
			stamina = 0;
		}
	}

	// PUBLIC ACCESSORS
	// Return max stamina
	public float getMaxStamina()
	{
		return maxStamina;
	}
	
	// Return current stamina
	public float getStamina()
	{
		return stamina;
	}
	
	// Return max life
	public float getMaxLife()
	{
		return maxLife;
	}
	
	// Return current life
	public float getLife()
	{
		return life;
	}
	
	// Return the life 0 - 1
	public float getLifeRelative()
	{
		return life / maxLife;
	}
	
	// Reset the life
	public void resetLife()
	{
		isDead = false;
		
		// The first reset takes the current inspector values as the maxima, e.g. 100 life and 100
		// stamina; later resets restore to them.
		if(maxStamina == 0)
		{
			maxStamina = stamina;
		}
		
		stamina = maxStamina;
	
		if(maxLife == 0)
		{
			maxLife = life;
		}
		life = maxLife;
		// Broadcast so AiAnimationMecanim leaves its dead state as well.
		gameObject.SendMessage("Dead", false);
	}
	
	// Return the stamina 0 - 1
	public float getStaminaRelative()
	{
		// Divides by maxStamina, so it relies on resetLife having set it.
		return stamina / maxStamina;
	}
}
