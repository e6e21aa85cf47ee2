/*
 * Shifts this object's local y once, on the first Update, by an amount that depends on the default
 * ad the ad manager reports. For Pro the base is proYCoord, for anything else StartAppYCoord. The
 * chosen VertDispl then applies all, half, a quarter or none of it.
 */
using UnityEngine;

public class RepositionNGUI : MonoBehaviour {

    public enum VertDispl
        {
            Full,Half,Quarter,None
        };
    
    public VertDispl proDispl;
    public VertDispl starappDispl;

    int proYCoord = -55;
    int StartAppYCoord = 50;

    bool isInicialized;

    // Update is called once per frame
	void Update () {

        // Update serves as a one-shot here; this flag stops the shift from being added again every
        // frame.
        if (isInicialized)
            return;

        Vector3 newPostion = transform.localPosition;

        if (Singletone<AdManager>.instance.get_default_ads() == AdManager.default_ad.Pro)
        {
            switch (proDispl)
            { 
                case VertDispl.Full:
                    newPostion.y += proYCoord;
                    break;
                case VertDispl.Half:
                    // With proYCoord at -55, Half moves the object down 27.5 units.
                    newPostion.y += proYCoord * 0.5f;
                    break;
                case VertDispl.Quarter:
                    newPostion.y += proYCoord * 0.25f;
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (starappDispl)
            {
                case VertDispl.Full:
                    newPostion.y += StartAppYCoord;
                    break;
                case VertDispl.Half:
                    newPostion.y += StartAppYCoord * 0.5f;
                    break;
                case VertDispl.Quarter:
                    newPostion.y += StartAppYCoord * 0.25f;
                    break;
                default:
                    break;
            }
        }

        transform.localPosition = newPostion;


        isInicialized = true;

	}
}
