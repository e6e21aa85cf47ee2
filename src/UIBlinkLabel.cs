/*
 * Fades a UILabel's alpha up and down while blinkTimer is positive. Each frame the timer drops and
 * the phase advances by blinkSpeed per second. With startBlinking set, the label blinks
 * indefinitely from Start. When the timer runs out, alpha is set to 1 and blinking stops.
 */
using UnityEngine;

public class UIBlinkLabel : MonoBehaviour {

    public float blinkSpeed = 10 ;
    public bool startBlinking ;

    private float blinkTimer;
    private float blinkPhase;

    UILabel myLbl;

	// Use this for initialization
	void Start () {;
        myLbl = GetComponent<UILabel>();
        if (startBlinking)
            ActivateBlinkEffect(float.MaxValue);
	}
	
	// Update is called once per frame
	void Update () {
        if (blinkTimer > 0)
        {
            BlinkEffect();
        }
	}

    public void CancelBlink()
    {
        // Leaves a tenth of a second of blinking before alpha returns to full; called while idle,
        // this starts that short blink.
        blinkTimer = 0.1f;
    }

    void ActivateBlinkEffect(float _time)
    {
        blinkTimer = _time;
        blinkPhase = 0;
    }

    void BlinkEffect()
    {
        Color currentColor = myLbl.color;

        blinkTimer -= Time.deltaTime;
        blinkPhase += Time.deltaTime * blinkSpeed;

        if (blinkTimer < 0)
        {
            currentColor.a = 1;
            myLbl.color = currentColor;
            blinkTimer = 0;
        }
        else
        {
            currentColor.a = Mathf.PingPong(blinkPhase, 1);
            myLbl.color = currentColor;
        }

    }
    
}
