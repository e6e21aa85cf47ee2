/*
 * Sets the attached UISprite once at start to the selected player skin index plus one, or the
 * selected enemy index plus one, as two digits: index 0 shows sprite "01" and index 11 shows "12".
 */
using UnityEngine;

	public class AssignFaceUI : MonoBehaviour {
		
		private UISprite faceSprite;
		public bool isPlayer = true;
		// Use this for initialization
		void Start () {
			faceSprite = GetComponent<UISprite>();
			if(isPlayer)
			AssignFacePlayer();
			else
			AssignFaceEnemy();
		}
		
		void AssignFacePlayer()
		{
			faceSprite.spriteName = (Singletone<GameManager>.instance._indexSkinSelected+1).ToString("00");
			faceSprite.MarkAsChanged();
		}
		
		void AssignFaceEnemy()
		{
			faceSprite.spriteName = (Singletone<GameManager>.instance._indexEnemySelected+1).ToString("00");
			faceSprite.MarkAsChanged();
		}
		
	}
