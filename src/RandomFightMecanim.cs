/*
 * Each time the _delay countdown expires, sends this object a random Attack move name or a Covered
 * message carrying a duration.
 */
using UnityEngine;

public class RandomFightMecanim : MonoBehaviour {


	public float _delay = 0.8f;
	private float _delayTimeStamp;
	
	// Use this for initialization
	void Start () 
	{
		_delayTimeStamp = _delay;
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (_delayTimeStamp > 0)
        {
            _delayTimeStamp -= Time.deltaTime;
        }else{
            // Values run 0 to 5; 0 and 5 fall to default, so two picks in six cover.
            int type = Random.Range (0, 6);
            _delayTimeStamp = _delay ;
			switch (type)
			{
				case 1:
					gameObject.SendMessage("Attack", "PunchLeft");
					break;
				case 2:
					gameObject.SendMessage("Attack", "PunchRight");
					break;
				case 3:
					gameObject.SendMessage("Attack", "KickLeft");
					break;
				case 4:
					gameObject.SendMessage("Attack", "KickRight");
					break;
				default:
                    // Covered receives the halved wait, e.g. 0.4 with the default 0.8.
                    _delayTimeStamp *= 0.5f;
                    gameObject.SendMessage("Covered", _delayTimeStamp);
					break;
				} 
        } 
        
	}
	
	public void AttackMotionFinished()
	{
	}
}
