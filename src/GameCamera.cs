/*
 * Places the camera at the player's position, with the player's rotation plus _camRotation, then
 * moves it by _camPosition in its own axes. Start waits for a delay taken from the level manager
 * before it finds the player. After that, LateUpdate repeats the placement every frame. When
 * isEndFight is set, it keeps only the player's position and eases the offset toward
 * endFightPosition.
 */
using UnityEngine;
using System.Collections;

public class GameCamera : MonoBehaviour {
	
	private Transform _transform;
	private Transform _playerTransform;

    public float _speed;
    public Vector3 _camPosition;
    public Vector3 _camRotation;

    private float timeToWait = 3.0f;
    private float timeToWaitInternal;
    public bool isEndFight=false;
    public Vector3 endFightPosition;
	// Use this for initialization
	IEnumerator Start () 
	{
        timeToWait = Singletone<LevelManager>.instance.timeToWait;
        // Absolute time when following may begin; LateUpdate checks this, so it does nothing while
        // Start is still waiting.
        timeToWaitInternal = Time.time + timeToWait;
        yield return new WaitForSeconds(timeToWait);
		//Get the player gameobject
        _playerTransform = GameObject.FindWithTag("Player").transform;
        _transform = transform;
        //And clone it's position
        _transform.position = _playerTransform.position;
        _transform.rotation = Quaternion.Euler(_playerTransform.rotation.eulerAngles + _camRotation);
        _transform.Translate(_camPosition);
	}

    void LateUpdate()
    {
        if (!isEndFight)
        {
            if (_playerTransform && Time.time >= timeToWaitInternal)
            {
                _transform.position = _playerTransform.position;
                _transform.rotation = Quaternion.Euler(_playerTransform.rotation.eulerAngles + _camRotation);
                _transform.Translate(_camPosition);
            }
        }else
        {
            _transform.position = _playerTransform.position;
            // Lerp with t = deltaTime closes a fraction of the remaining gap each frame, e.g.
            // about 1/60 of it at 60 fps.
            _camPosition = Vector3.Lerp(_camPosition, endFightPosition, 1f * Time.deltaTime);
            _transform.Translate(_camPosition);
        }
    }
}
