/*
 * On release, turns the button's configured option into a press call on the main camera's IManager
 * component.
 */
using UnityEngine;

public class BotonOpciones : MonoBehaviour {

	public BotonesOpciones _yoSoy;
	private IManager _cam;

	void Start () {
		_cam = (IManager)Camera.main.gameObject.GetComponent (typeof(IManager));
	}

	void OnPress(bool isDown){ //retorna true cuando se presiono, y false cuando se solta
		if (isDown)
			return;
		// Only control-mode values act; difficulty values and eNone do nothing.
		switch(_yoSoy){
		case BotonesOpciones.eControlModeBasic:
			_cam.pressedRight(0);
			break;
		case BotonesOpciones.eControlModePro:
			_cam.pressedLeft(0);
			break;
		}
	}

	public enum BotonesOpciones{
		eNone,
		eDifficultBasic,
		eDifficultPro,
		eControlModeBasic,
		eControlModePro,
	}
}
