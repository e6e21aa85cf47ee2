/*
 * Counts _timeStamp down each frame and loads scene sceneToLoad when it reaches zero, requesting
 * the load only once.
 */
using UnityEngine;

public class logoMitato : MonoBehaviour 
{
	public float _timeStamp;
    public int sceneToLoad = 1;
	private bool levelRequested = false;
	// Update is called once per frame
	void Update () 
	{
		if(levelRequested)
			return;
		
		_timeStamp -= Time.deltaTime;
		if(_timeStamp <= 0 && !levelRequested)
		{
            Application.LoadLevel(sceneToLoad);
			levelRequested = true;
		}
	}
}
