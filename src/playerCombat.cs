using UnityEngine;
using System.Collections;

/// <summary>
/// The player's attacks: notes the punch, kick or combo that playerAnimationMecanim starts and, when
/// the attack clip ends (AttackMotionFinished), resolves it on the enemy the way
/// AiMecanimScript.AttackSuccessfull resolves the enemy's attacks on the player.
/// </summary>
public class playerCombat : MonoBehaviour
{
	public float damagePunch = 2f;
	public float damageKick = 2f;
	public float damageCombo1 = 5f;
	public float attackLenght = 1.95f;

	// Seconds between two attacks
	public float attackRatio = 0.5f;

	// SFX
	public AudioClip attackMissed;
	public AudioClip attackLeft;
	public AudioClip attackRight;

	private float timeForNextAttack;
	private string hitType = string.Empty;
	private bool isDead = false;
	private GameObject enemy;
	private playerAnimationMecanim myAnimation;
	private playerStatus myStatus;

	void Awake()
	{
		myAnimation = GetComponent<playerAnimationMecanim>();
		myStatus = GetComponent<playerStatus>();
	}

	// Ready for a new attack: cool-down over, not getting up and alive
	public bool CanAct()
	{
		return Time.time >= timeForNextAttack && !myStatus.isStanding && !isDead;
	}

	void Update()
	{
		// Note the attack started last frame and begin the cool-down
		string started = string.Empty;
		if(myAnimation.combo)
			started = "Combo";
		else if(myAnimation.punchLeft)
			started = "PunchLeft";
		else if(myAnimation.punchRight)
			started = "PunchRight";
		else if(myAnimation.kickLeft)
			started = "KickLeft";
		else if(myAnimation.kickRight)
			started = "KickRight";

		if(started != string.Empty && CanAct())
		{
			hitType = started;
			timeForNextAttack = Time.time + attackRatio;
		}
	}

	public void AttackMotionFinished()
	{
		if(hitType == string.Empty)
		{
			return;
		}

		if(enemy == null)
		{
			enemy = GameObject.FindWithTag("Enemy");
		}
		if(enemy == null)
		{
			hitType = string.Empty;
			audio.PlayOneShot(attackMissed);
			return;
		}

		float distance = Vector3.Distance(transform.position, enemy.transform.position);
		bool hitSuccess = false;
		float damageCaused = 0;
		float impulseTime = 0.1f;
		// A combo reaches 1 unit further than a punch or kick.
		float reach = attackLenght;

		if(hitType == "PunchLeft" || hitType == "PunchRight")
		{
			damageCaused = damagePunch;
		}else if(hitType == "KickLeft" || hitType == "KickRight")
		{
			damageCaused = damageKick;
		}else if(hitType == "Combo")
		{
			damageCaused = damageCombo1;
			impulseTime = 0.2f;
			reach += 1f;
		}

		if(distance <= reach)
		{
			enemy.SendMessage("Impact", hitType);
			enemy.SendMessage("LoseLife", damageCaused);
			enemy.SendMessage("SetImpulseSpeed", -5);
			enemy.SendMessage("SetImpulseTime", impulseTime);
			enemy.SendMessage("Impulse", 0.1f);
			// The attacker pays 1.5 times the damage dealt in stamina.
			myStatus.LoseStamina(damageCaused * 1.5f);
			audio.PlayOneShot(hitType == "Combo" ? attackRight : attackLeft);
			hitSuccess = true;
		}else
		{
			audio.PlayOneShot(attackMissed);
		}

		Singletone<LevelManager>.instance.AddHit("player");

		// A landed hit on an uncovered enemy knocks it down 1 time in 8.
		int chance = UnityEngine.Random.Range(0, 8);
		if(hitSuccess && chance < 1 && !enemy.GetComponent<AiMecanimScript>().isCovered)
		{
			enemy.SendMessage("SetImpulseSpeed", -10);
			enemy.SendMessage("SetImpulseTime", 0.25f);
			enemy.SendMessage("Impulse", 0.1f);
			enemy.GetComponent<AiAnimationMecanim>().EnableKnockDown();
		}

		hitType = string.Empty;
	}

	void Dead(bool dead)
	{
		isDead = dead;
	}
}
