/*
 * Pushes the object along its forward axis for a set time after a delay. The speed each frame is
 * impulseSpeed scaled by the curve at the elapsed fraction of impulseTime. Callers set the time,
 * which also restarts the clock, and the speed, then call Impulse.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Pushes the enemy along its forward axis when it is hit, as playerMovement does for the player; a
/// negative speed pushes it back.
/// </summary>
public class AIKickback : MonoBehaviour
{
	public float impulseSpeed;
	public float impulseTime;
	/// <summary>
	/// The default curve rises from 0 at the start to 1 at the end.
	/// </summary>
	public AnimationCurve impulseCurve = new AnimationCurve(new Keyframe(1, 1), new Keyframe(0, 0));

	private bool isImpulseMoving;
	private float impulseTimeInternal;
	private CharacterController controller;

	void Start()
	{
		controller = GetComponent<CharacterController>();
	}

	void Update()
	{
		if(!isImpulseMoving)
		{
			return;
		}

		// The curve is sampled before time is added, so the first frame uses fraction 0. With an
		// impulseTime of 0.5, a frame at 0.25 s samples the curve at 0.5.
		Vector3 moveDirection = transform.forward * (impulseSpeed * impulseCurve.Evaluate(impulseTimeInternal / impulseTime));
		impulseTimeInternal += Time.deltaTime;
		controller.Move(moveDirection * Time.deltaTime);

		// The push stops on the first frame after the elapsed time passes impulseTime.
		if(impulseTimeInternal > impulseTime)
		{
			ForceStopImpulse();
		}
	}

	public bool IsImpulseMoving()
	{
		return isImpulseMoving;
	}

	public void Impulse(float _impulseDelay)
	{
		// Started by name; the push begins only after the delay in seconds.
		StartCoroutine("ActivateImpulse", _impulseDelay);
	}

	IEnumerator ActivateImpulse(float _impulseDelay)
	{
		yield return new WaitForSeconds(_impulseDelay);
		isImpulseMoving = true;
	}

	public void SetImpulseTime(float _impulseTime)
	{
		impulseTime = _impulseTime;
		impulseTimeInternal = 0;
	}

	public void SetImpulseSpeed(float _speed)
	{
		impulseSpeed = _speed;
	}

	void ForceStopImpulse()
	{
		isImpulseMoving = false;
		impulseTimeInternal = 0;
	}
}
