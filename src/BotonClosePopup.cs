/*
 * On press release, while enabled, deactivates this object's parent.
 */
using UnityEngine;

public class BotonClosePopup : MonoBehaviour {

    void OnPress(bool isPressed)
    {
        if (enabled)
        {
            if (isPressed == false)
                transform.parent.gameObject.SetActive(false);
        }
    }
}
