/*
 * Spins its object around its own up axis at _speedRotation degrees per second, whatever the frame
 * rate.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    
	private Transform _transform;
	public float _speedRotation = 15.0f;
	
	void Start ()
	{
		_transform = transform;		
	}
	
	void Update ()
	{	
		_transform.Rotate ( Vector3.up , _speedRotation * Time.deltaTime, Space.Self);
				
	}
}
