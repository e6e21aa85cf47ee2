// Stand-in for the on-screen touch controls: a joystick and buttons placed with an offset. The host
// writes the touch into them (JoystickAxis, isTouched); InputMngr reads it each frame.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	public Vector2 JoystickPositionOffset;
	public Vector2 JoystickAxis;
}

public class EasyButton : MonoBehaviour
{
	public Vector2 Offset;
	public bool isTouched;
}
