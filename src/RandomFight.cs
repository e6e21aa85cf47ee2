/*
 * Drives a fighter with random actions. A countdown of _delay seconds runs each frame, and when it
 * reaches zero a random pick sends this object either an Attack message with a move name or a
 * Covered message.
 */
using UnityEngine;

public class RandomFight : MonoBehaviour {

    public float _delay;
    public float _delayTimeStamp;

	// Use this for initialization
	void Start () {
        _delayTimeStamp = _delay;

	}
	
	// Update is called once per frame
	void Update () {
        if (_delayTimeStamp > 0)
        {
            _delayTimeStamp -= Time.deltaTime;
        }
        if (_delayTimeStamp <= 0)
        {
            // The integer Range excludes its max, so values run 1 to 7: cases 1–4 attack, and 5, 6
            // and 7 fall to default, so covering comes up three times in seven.
            int type = Random.Range(1, 8);

            switch (type)
            {
                case 1:
                    gameObject.SendMessage("Attack", "jab");
                    _delayTimeStamp = _delay;
                    break;
                case 2:
                    gameObject.SendMessage("Attack", "cross");
                    _delayTimeStamp = _delay;
                    break;
                case 3:
                    gameObject.SendMessage("Attack", "uppercutleft");
                    _delayTimeStamp = _delay;
                    break;
                case 4:
                    gameObject.SendMessage("Attack", "uppercutright");
                    _delayTimeStamp = _delay;
                    break;
                default:
                    gameObject.SendMessage("Covered");
                    // Covering restarts the countdown at half the delay.
                    _delayTimeStamp = _delay / 2f;
                    break;
            } 
        } 
        
	}
}
