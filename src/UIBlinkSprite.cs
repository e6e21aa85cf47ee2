/*
 * Blinks a UISprite's alpha from Start with an effectively endless timer, using the same
 * countdown-and-phase scheme as the label blinker.
 */
using UnityEngine;

public class UIBlinkSprite : MonoBehaviour {

    public float blinkSpeed = 10;

    private float blinkTimer;
    private float blinkPhase;

    UISprite mySprite;

    // Use this for initialization
    void Start()
    {
        mySprite = GetComponent<UISprite>();
        ActivateBlinkEffect(float.MaxValue);
    }

    // Update is called once per frame
    void Update()
    {
        if (blinkTimer > 0)
        {
            BlinkEffect();
        }
    }  

    public void CancelBlink()
    {
        // Limits the remaining blink to 1.35 seconds, after which alpha returns to 1; called while
        // idle, it starts a blink of that length.
        blinkTimer = 1.35f;
    }

    void ActivateBlinkEffect(float _time)
    {
        blinkTimer = _time;
        blinkPhase = 0;
    }

    void BlinkEffect()
    {
        Color currentColor = mySprite.color;

        blinkTimer -= Time.deltaTime;
        blinkPhase += Time.deltaTime * blinkSpeed;

        if (blinkTimer < 0)
        {
            currentColor.a = 1;
            mySprite.color = currentColor;
            blinkTimer = 0;
        }
        else
        {
            // PingPong runs between 0 and 1: with blinkSpeed 10, one fade out and back in takes
            // 0.2 seconds.
            currentColor.a = Mathf.PingPong(blinkPhase, 1);
            mySprite.color = currentColor;
        }

    }
    
}
