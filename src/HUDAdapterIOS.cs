/*
 * On its first enable only, and only when the ad manager's default ad is StartApp, moves every
 * joystick and button under this object vertically by startAppOffset. subir_boton recurses into
 * children that have neither an EasyJoystick nor an EasyButton. A child that has one of these is
 * moved, but its own children are not visited.
 */
using UnityEngine;

public class HUDAdapterIOS : MonoBehaviour {
    int offset = -5;
    int startAppOffset = -45;
    bool first_time = true;
	// Use this for initialization
	void Start () {
	
	}
    void OnEnable()
    {
        if (!first_time)
            return;
        // The flag is cleared first, so later re-enables do not shift the controls again.
        first_time = false;

        if (Singletone<AdManager>.instance.get_default_ads() == AdManager.default_ad.StartApp)
        {
            foreach (Transform t in this.transform)
            {
                subir_boton(t,startAppOffset);
            }
        }
    }
    void subir_boton(Transform t, int _offset)
    {
        EasyJoystick joy = t.gameObject.GetComponent<EasyJoystick>();
        EasyButton btn = t.gameObject.GetComponent<EasyButton>();
        if (joy != null)
        {

            joy.JoystickPositionOffset = joy.JoystickPositionOffset + new Vector2(0, _offset);
        }
        else if (btn != null)
        {
            btn.Offset = btn.Offset + new Vector2(0, _offset);
        }
        else
        {
            foreach (Transform b in t)
            {
                subir_boton(b,_offset);
            }
        }
    }

}
