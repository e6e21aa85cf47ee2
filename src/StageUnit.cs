/*
 * One stage button. Releasing a press reports its index upward through SelectionStageChange, and
 * ChangeSprite sets the sprite and all button states to the available or blocked name. On its
 * first Update, if the game manager's mode flag is false, the button and its collider are
 * disabled. After that, ChangeSprite returns without changing anything.
 */
using UnityEngine;

public class StageUnit : MonoBehaviour {

    public int index;
    UISprite mySprite;
    UIButton myButton;
    bool isSelected;
    bool isInitialized;
    string nameNormal = "Stage_Blocked";
    string nameSelected = "Stage_Available";

    void Awake()
    {
        mySprite = GetComponent<UISprite>();
        myButton = GetComponent<UIButton>();
    }

    void OnPress(bool isPressed)
    {
        if (enabled)
        {
            if (isPressed == false)
            {
                isSelected = true;
                // The message goes two levels up, so the handler must be on the grandparent
                // object.
                transform.parent.parent.SendMessage("SelectionStageChange", this.index);
            }
        }
    }
    void Update()
    {
        if (!isInitialized)
        {
            if (!Singletone<GameManager>.instance.getModeGame())
            {
                GetComponent<UIButton>().isEnabled = false;
                GetComponent<UIButton>().collider.enabled = false;
            }
            isInitialized = true;
        }
    }

    public bool IsSelected()
    {
        return isSelected;
    }
    public void ChangeSprite(bool isSelected)
    {
        if (!GetComponent<UIButton>().isEnabled)
            return;

        string currentName = (isSelected)? nameSelected : nameNormal;

        mySprite.spriteName = currentName;
        mySprite.MarkAsChanged();

        myButton.normalSprite = currentName;
        myButton.hoverSprite = currentName;
        myButton.pressedSprite = currentName;
        myButton.disabledSprite = currentName;

    }
}
