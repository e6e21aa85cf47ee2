/*
 * Fills the attached UILabel once at start with the mecha name at the player's selected skin
 * index, or at the selected enemy index when isPlayer is false.
 */
using UnityEngine;

	public class AssignNameUI : MonoBehaviour {
		private UILabel nameLabel;
		public bool isPlayer = true;
		

		// Use this for initialization
		void Start () {
			nameLabel = GetComponent<UILabel>();
			
			if(isPlayer)
			nameLabel.text = Singletone<GameManager>.instance._mechasNames[Singletone<GameManager>.instance._indexSkinSelected];
			else
			nameLabel.text = Singletone<GameManager>.instance._mechasNames[Singletone<GameManager>.instance._indexEnemySelected];
	
		}
	}
