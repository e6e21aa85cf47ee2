/*
 * Left or right arrow button that steps through mecha skins, keeps the index within the skin
 * count, shows the chosen body sprite and name, and broadcasts the new index from the root.
 */
using UnityEngine;

public class BotonSidesImprove : MonoBehaviour 
{
	UISprite mechaSprite;
	UILabel mechaLbl;
	public int mechaSelected;
	public bool isLeft=true;

	/// <summary>
	/// Receives the broadcast sent from OnPress, so each button of this type under the same root
	/// ends on the same index.
	/// </summary>
	public void MechaSelectionChanged(int _newMecha)
	{
		mechaSelected=_newMecha;
	}

	void Start()
	{
		mechaSprite = transform.parent.FindChild("BodyP1").GetComponent<UISprite>();
		mechaLbl = transform.parent.FindChild("Player1Name").GetComponent<UILabel>();
		UpdateMechaSprite(mechaSelected);
	}

	void OnPress(bool isPressed)
	{
		// Acts only when the press is released.
		if (enabled && !isPressed) 
		{
			mechaSelected=isLeft?mechaSelected-1:mechaSelected+1;

			if(isLeft && mechaSelected<0)
				mechaSelected = 0;
			if(!isLeft && mechaSelected==Singletone<GameManager>.instance._numSkins)
				mechaSelected = Singletone<GameManager>.instance._numSkins-1;

			UpdateMechaSprite(mechaSelected);
			transform.root.BroadcastMessage("MechaSelectionChanged", mechaSelected);
		}
	}

	void UpdateMechaSprite(int index)
	{
		// Sprite names are the one-based index padded to two digits; for example, index 0 gives
		// "01".
		mechaSprite.spriteName = (index+1).ToString("0#");
		mechaSprite.MarkAsChanged();
		mechaLbl.text = Singletone<GameManager>.instance._mechasNames[index];
	}
}
