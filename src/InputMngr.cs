using UnityEngine;

/// <summary>
/// Reads the on-screen joystick and fight buttons of the battle HUD for playerAnimationMecanim and
/// playerMovement. Standard layout: 0 guard, 1 punch, 2 kick, 3 combo. Pro layout: 0 guard, 1 punch
/// left, 2 punch right, 3 kick left, 4 kick right, 5 combo.
/// </summary>
public class InputMngr : MonoBehaviour
{
	public class ButtonState
	{
		// True on the first frame of a touch; playerAnimationMecanim clears it when it uses it
		public bool down;
		// True while the button is held
		public bool press;
	}

	public float joystickValueX;
	public float joystickValueY;

	public EasyJoystick joystick;
	public EasyJoystick joystickPro;
	public EasyButton[] buttons = new EasyButton[4];
	public EasyButton[] buttonsPro = new EasyButton[6];

	public ButtonState[] buttonState = new ButtonState[4];
	public ButtonState[] buttonStatePro = new ButtonState[6];

	void Awake()
	{
		for (int i = 0; i < buttonState.Length; i++) buttonState[i] = new ButtonState();
		for (int i = 0; i < buttonStatePro.Length; i++) buttonStatePro[i] = new ButtonState();
	}

	void Start()
	{
		// The fighter comes from the selection screen, so it is handed this scene's input here
		GameObject player = GameObject.FindWithTag("Player");
		if (player != null)
		{
			player.GetComponent<playerAnimationMecanim>().SetInputManager();
		}
	}

	void Update()
	{
		EasyJoystick stick = Singletone<GameManager>.instance.IsProControllerMode() ? joystickPro : joystick;
		bool stickActive = stick != null && stick.gameObject.activeInHierarchy;
		joystickValueX = stickActive ? stick.JoystickAxis.x : 0f;
		joystickValueY = stickActive ? stick.JoystickAxis.y : 0f;

		ReadButtons(buttons, buttonState);
		ReadButtons(buttonsPro, buttonStatePro);
	}

	void ReadButtons(EasyButton[] source, ButtonState[] states)
	{
		for (int i = 0; i < states.Length; i++)
		{
			bool held = source[i] != null && source[i].gameObject.activeInHierarchy && source[i].isTouched;
			states[i].down = held && !states[i].press;
			states[i].press = held;
		}
	}
}
