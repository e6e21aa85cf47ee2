/*
 * Builds the character-select grid and tracks two cursors: player one's skin and the opponent the
 * game picks. Start numbers every sprite under mechas and locks the entries past the unlocked
 * enemy count. It then picks the opponent (random in quick fight, otherwise the last unlocked one)
 * and the player skin (random in quick match, otherwise the saved one) and writes both to
 * GameManager. Update moves the markers over the hovered entries and merges them into one marker
 * when both indices match. SelectionChange moves player one's cursor and saves it.
 */
using UnityEngine;

using System;

public class CharacterSelect : MonoBehaviour
{
	//==================================================================
	// Public members
	
	public GameObject spriteP1;
	public GameObject spriteP2;
	public GameObject spriteP1P2;
	
	public UISprite spriteFaceP1;
	public UISprite spriteFaceP2;
	
	public UILabel nameP1;
	public UILabel nameP2;

	public GameObject mechas;
	/// <summary>
	/// Filled in Start with the sprite objects under mechas, in GetComponentsInChildren order; each
	/// entry's CharacterUnit receives its position as index.
	/// </summary>
	public GameObject[] internalList;
	
	/// <summary>
	/// Sprite names used for locked entries; a name matches an entry when it contains that entry's
	/// current sprite name.
	/// </summary>
	public string[] lockedList;
	public GameObject lockedPrefab;
	
	//==================================================================
	// Private members
	
	private bool p1PlayerSelected;
	private bool p1AISelected;
	private bool p2PlayerSelected;
	private bool p2AISelected;
	
	/// <summary>
	/// Indices into both internalList and GameManager._mechasNames.
	/// </summary>
	private int p1HoverIndex;
	private int p2HoverIndex;
	
	private bool startingStageSelect;
	
	//==================================================================

	void Start()
	{		
		int counter = 0;
		
		UISprite[] _list = mechas.GetComponentsInChildren<UISprite>();
		
		internalList = new GameObject[_list.Length];
		
		foreach( UISprite _sprite in _list )
		{
			// Every sprite under mechas must carry a CharacterUnit, or this line throws.
			_sprite.GetComponent<CharacterUnit>().index = counter;
			internalList[counter++] = _sprite.gameObject;
		}
		
		for(int j = 0; j < _list.Length; j++)
		{
			// Entries at or past the unlocked count get the locked sprite in all four button
			// states and a lockedPrefab overlay; with 3 unlocked, indices 3 and up are locked.
			if(j >= Singletone<GameManager>.instance.getUnlocksEnemies())
			{
				for(int l = 0; l < lockedList.Length; l++)
				{
					// Only the first matching locked name is applied.
					if(lockedList[l].Contains(_list[j].spriteName))
					{
						_list[j].spriteName = lockedList[l];
						internalList[j].GetComponent<UIButton>().disabledSprite = lockedList[l];
						internalList[j].GetComponent<UIButton>().hoverSprite = lockedList[l];
						internalList[j].GetComponent<UIButton>().normalSprite = lockedList[l];
						internalList[j].GetComponent<UIButton>().pressedSprite = lockedList[l];
						break;
					}
				}
				
				GameObject _locked = (GameObject)Instantiate(lockedPrefab, internalList[j].transform.position, Quaternion.identity);
				_locked.transform.parent = mechas.transform;
				// Setting parent keeps the world scale, so localScale is reset to one afterwards.
				_locked.transform.localScale = Vector3.one;
			}
		}
		
		// Initialize Hover Indices
		if(Singletone<GameManager>.instance.isQuickFight())
		{
			// The int upper bound is exclusive; with 4 unlocked, the opponent index is 0 to 3.
			p2HoverIndex = UnityEngine.Random.Range(0, Singletone<GameManager>.instance.getUnlocksEnemies());
		}
		else
		{
                // With zero unlocked enemies this gives -1, and the name lookup below throws.
                p2HoverIndex = Singletone<GameManager>.instance.getUnlocksEnemies() - 1;
		}
		
		Singletone<GameManager>.instance._indexEnemySelected = p2HoverIndex;
		
		// Initialize Face
		
		spriteFaceP2.spriteName = (p2HoverIndex +1).ToString("00");
		// Face sprites are named by the one-based index padded to two digits, so index 4 gives
		// "05"; MarkAsChanged makes the widget redraw.
		spriteFaceP2.MarkAsChanged();

		// Initialize Name of Mecha	
		
		nameP2.text = Singletone<GameManager>.instance._mechasNames[p2HoverIndex];
		
		p2AISelected = true;
		p2PlayerSelected = false;
		
		p1HoverIndex = 0;
		
		// True for quick match, as set by BotonMenu when the QuickGame scene is chosen.
		if(Singletone<GameManager>.instance.getModeGame()) // SI QUICK MATCH
		{
			// The upper bound of the int Range is exclusive, so a random skin comes only from the
			// unlocked ones.
			p1HoverIndex = UnityEngine.Random.Range(0, Singletone<GameManager>.instance.getUnlocksSkins());
		}
		else
		{
            p1HoverIndex = Singletone<GameManager>.instance._indexSkinSelected;
		}

		Singletone<GameManager>.instance._indexSkinSelected = p1HoverIndex;
		
		spriteFaceP1.spriteName = (p1HoverIndex +1).ToString("00");
		spriteFaceP1.MarkAsChanged();
		
		nameP1.text = Singletone<GameManager>.instance._mechasNames[p1HoverIndex];

		// Also marks player one as player-selected and saves the chosen skin.
		SelectionChange(p1HoverIndex);
	}

// Update is called once per frame
	void Update()
	{	
		// When both cursors share an entry, only the combined marker is shown; otherwise each
		// marker sits over its own entry.
		if( p1HoverIndex == p2HoverIndex  )
		{
			spriteP1P2.transform.position = internalList[p1HoverIndex].transform.position + new Vector3(0.0f, 0.0f, 0.0f );
			
			if(spriteP1.activeSelf)
			{
				spriteP1.SetActive(false);
			}
			
			if(spriteP2.activeSelf)
			{
				spriteP2.SetActive(false);
			}
			
			if(!spriteP1P2.activeSelf)
			{
				spriteP1P2.SetActive(true);
			}
		}
		else
		{
			spriteP1.transform.position = internalList[p1HoverIndex].transform.position + new Vector3(0.0f, 0.0f, 0.0f );
			
			spriteP2.transform.position = internalList[p2HoverIndex].transform.position + new Vector3(0.0f, 0.0f, 0.0f );
				
				
			if(!spriteP1.activeSelf)
			{
				spriteP1.SetActive(true);
			}
			
			if(!spriteP2.activeSelf)
			{
				spriteP2.SetActive(true);
			}
			
			if(spriteP1P2.activeSelf)
			{
				spriteP1P2.SetActive(false);
			}
		}
		
		
		// When the face sprite name differs from the mecha name, the face and the name label are
		// rewritten from the index.
		if(spriteFaceP1.spriteName != Singletone<GameManager>.instance._mechasNames[p1HoverIndex])
		{
			spriteFaceP1.spriteName = (p1HoverIndex +1).ToString("00");
			spriteFaceP1.MarkAsChanged();
			
			nameP1.text = Singletone<GameManager>.instance._mechasNames[p1HoverIndex];
		}
		
		if(spriteFaceP2.spriteName != Singletone<GameManager>.instance._mechasNames[p2HoverIndex])
		{
			spriteFaceP2.spriteName = (p2HoverIndex +1).ToString("00");
			spriteFaceP2.MarkAsChanged();
			
			nameP2.text = Singletone<GameManager>.instance._mechasNames[p2HoverIndex];
		}
	}
	
	/// <summary>
	/// No bounds check here; an index outside internalList makes Update throw when it places the
	/// marker.
	/// </summary>
	public void SelectionChange(int _index )
	{
			p1HoverIndex = _index;
			
			Singletone<GameManager>.instance._indexSkinSelected = p1HoverIndex;
			
			p1AISelected= false;
			p1PlayerSelected  = true;
			
			Singletone<GameManager>.instance.saveData();
			
			UnityEngine.Debug.Log("Selection Change - Index: "+p1HoverIndex);
			UnityEngine.Debug.Log("Selection Change - Player1: "+Singletone<GameManager>.instance._mechasNames[p1HoverIndex]+", Player2: "+Singletone<GameManager>.instance._mechasNames[p2HoverIndex]);
	}
}
