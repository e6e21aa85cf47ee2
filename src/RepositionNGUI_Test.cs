/*
 * Applies a one-time vertical shift to this object's local position on its first Update, choosing
 * the case from inspector flags rather than the ad manager. ProVersion takes priority and uses
 * proYCoord. Otherwise startApp uses StartAppYCoord. With both false, the position is written back
 * unchanged.
 */
using UnityEngine;

public class RepositionNGUI_Test : MonoBehaviour {

    public enum VertDispl
        {
            Full,Half,Quarter,None
        };
    
    public VertDispl proDispl;
    public VertDispl starappDispl;
    public bool startApp;

    int proYCoord = -55;
    int StartAppYCoord = 50;
    /// <summary>
    /// Defaults to true, so startApp has no effect unless this is cleared.
    /// </summary>
    public bool ProVersion = true;

    bool isInicialized;
    // Update is called once per frame
	void Update () {

        // The guard makes the shift happen only once.
        if (isInicialized)
            return;

        Vector3 newPostion = transform.localPosition;

        if (ProVersion)
        {
            switch (proDispl)
            { 
                case VertDispl.Full:
                    newPostion.y += proYCoord;
                    break;
                case VertDispl.Half:
                    newPostion.y += proYCoord * 0.5f;
                    break;
                case VertDispl.Quarter:
                    newPostion.y += proYCoord * 0.25f;
                    break;
                default:
                    break;
            }
        }
        else if (startApp)
        {
            switch (starappDispl)
            {
                case VertDispl.Full:
                    newPostion.y += StartAppYCoord;
                    break;
                case VertDispl.Half:
                    // Half of StartAppYCoord 50 moves the object up 25 units; Quarter moves it
                    // 12.5.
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
