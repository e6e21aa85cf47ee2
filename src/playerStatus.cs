using UnityEngine;
using System.Collections;

/// <summary>
/// The player's life and stamina: the player's half of what AiMecanimScript keeps for the enemy.
/// Damage comes from the enemy through SendMessage; at zero life the game pauses and offers the
/// death potion, whose buttons call SetPlayerRegenerate or SetPlayerDeath.
/// </summary>
public class playerStatus : MonoBehaviour
{
	// Status
	float maxLife, maxStamina;
	public float life = 100;
	public float stamina = 100;
	public int staminaRecuperationFactor = 5;
	private bool isDead = false;

	// Set every frame by playerAnimationMecanim from the guard button
	public bool isCovered = false;

	// Stand after knockdown
	public bool isStanding = false;

	// Enable standing
	public void EnableStanding(float _time)
	{
		isStanding = true;
		StartCoroutine("ReturnToCombat", _time);
	}

	IEnumerator ReturnToCombat(float _time)
	{
		yield return new WaitForSeconds(_time);
		isStanding = false;
	}

	void Update()
	{
		if(!isDead)
		{
			RegenerateStamina();
		}
	}

	// Out of life but not knocked out: the death potion panel waits for an answer, and the game stays
	// paused even when the enemy's bullet time sets the time scale again after the killing blow
	void LateUpdate()
	{
		if(life <= 0 && !isDead)
		{
			Time.timeScale = 0f;
		}
	}

	// Stamina comes back over time, up to its maximum
	void RegenerateStamina()
	{
		if(stamina < maxStamina)
		{
			stamina = Mathf.Clamp(stamina + Time.deltaTime * staminaRecuperationFactor, 0, maxStamina);
		}
	}

	public void LoseStamina(float amount)
	{
		stamina -= amount;

		if(stamina < 0)
		{
			stamina = 0;
		}
	}

	// Impact from an enemy punch, kick or combo
	void Damage(float amount)
	{
		float damage;
		if(isCovered)
		{
			// Covered: a fifth of the damage in life and the full amount in stamina.
			damage = amount / 5f;
			LoseStamina(amount);
		}else
		{
			damage = amount;
			LoseStamina(amount * 5);

			Singletone<LevelManager>.instance.AddSuccessfulHit("enemy");
		}

		life -= damage;
		Singletone<GameManager>.instance.Vibrate();

		// Out of life: the game stops until the death potion panel is answered
		if(life <= 0)
		{
			life = 0;
			Time.timeScale = 0f;
			Singletone<LevelManager>.instance.panelDeathPotion.SetActive(true);
		}
	}

	// Death potion used: the fight goes on with full life
	public void SetPlayerRegenerate()
	{
		life = maxLife;
	}

	// Death potion refused: knock out
	public void SetPlayerDeath()
	{
		gameObject.SendMessage("Dead", true);
		Singletone<LevelManager>.instance.KO("player");
	}

	void Dead(bool dead)
	{
		isDead = dead;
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

	// Return the stamina 0 - 1
	public float getStaminaRelative()
	{
		return stamina / maxStamina;
	}

	// Reset the life; the maximums are taken from the current values on the first reset
	public void resetLife()
	{
		isDead = false;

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
		gameObject.SendMessage("Dead", false);
	}
}
