/*
 * On release of an enabled unit, marks it selected and reports its index to its grandparent
 * through SelectionChange.
 */
using UnityEngine;

public class CharacterUnit : MonoBehaviour 
{ 	
	public int index;
		
	bool isSelected = false;

	void OnPress ( bool isPressed )
	{
		if ( enabled && isPressed == false )
		{
			isSelected = true;
			transform.parent.parent.SendMessage ( "SelectionChange", index );	//SEND MESSAGE ( NAME, INDEX);
		}
	}

	public bool IsSelected ()
	{
		return isSelected;
	}
}
