/// <summary>
/// The screen manager on the main camera that BotonMenu and BotonOpciones hand their presses to.
/// </summary>
public interface IManager
{
	void pressedLeft(int value = 0);

	void pressedRight(int value = 0);

	void pressedContinue();

	void pressedBack();
}
