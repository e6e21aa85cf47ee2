// The prefabs the scenes reference: 16 player fighters, 16 enemies, 6 rings, the cube map, the shop
// item, and blank placeholders for effects.
using UnityEngine;
using static Host.Build;

namespace Host
{
	/// <summary>
	/// Builds every prefab once, inside the callback given to Engine.MakePrefab in the constructor,
	/// and keeps them in public fields for the scene builders.
	/// </summary>
	class Prefabs
	{
		/// <summary>
		/// Index i names both players[i] and enemies[i], and GameManager gets a copy of this list.
		/// </summary>
		public static readonly string[] FighterNames =
		{
			"Carcosa", "Mary Mares", "Streetbot", "Matt Cross", "Kamikace Joe", "Kristin", "Mad Frank", "Breaksteel",
			"Frank Rola", "Maxine", "Paul Shark", "Metalpump", "Lindsey", "Clyde", "Fury Kathy", "Iron Montain",
		};

		public static readonly string[] StageNames = { "Harbor", "Factory", "Rooftop", "Junkyard", "Arena", "Temple" };

		/// <summary>Attack clips: the bool parameter that starts each, its length, and its end event.</summary>
		static readonly (string parameter, float length)[] AttackClips =
		{
			("PunchLeft", 0.4f), ("PunchRight", 0.4f), ("KickLeft", 0.5f), ("KickRight", 0.5f), ("Combo", 0.8f),
		};

		/// <summary>
		/// Fixed sizes that the constructor loops fill: 16 fighters per side and 6 rings.
		/// </summary>
		public GameObject[] players = new GameObject[16];
		public GameObject[] enemies = new GameObject[16];
		public GameObject[] rings = new GameObject[6];
		public GameObject cubeMap, blood, dust, lockIcon, shopItem;

		public Prefabs()
		{
			Engine.MakePrefab(() =>
			{
				blood = Obj("BloodSplatter");
				blood.Add<ParticleSystem>();
				dust = Obj("Dust");
				dust.Add<ParticleSystem>();
				lockIcon = Obj("Lock");
				lockIcon.Add<UISprite>(s => s.spriteName = "lock");
				cubeMap = Obj("CubeMap", null, "CubeMap");
				for (int i = 0; i < 16; i++)
				{
					// Names combine a two-digit number and the fighter name; for i = 0 this gives
					// "PlayerMecha01Carcosa".
					players[i] = Fighter("PlayerMecha" + (i + 1).ToString("00") + FighterNames[i], "Player");
					players[i].Add<playerStatus>().Disabled();
					players[i].Add<playerMovement>(m => m.dustParticle = dust).Disabled();
					players[i].Add<playerAnimationMecanim>(a => a.BloodSplatter = blood).Disabled();
					players[i].Add<playerCombat>().Disabled();

					enemies[i] = Fighter("EnemyMecha" + (i + 1).ToString("00") + FighterNames[i], "Enemy");
					// The enemy's movement and animation scripts start off, but AIKickback is
					// added enabled.
					enemies[i].Add<AiMecanimScript>(a => a.dustParticle = dust).Disabled();
					enemies[i].Add<AiAnimationMecanim>(a => a.BloodSplatter = blood).Disabled();
					enemies[i].Add<AIKickback>();
				}
				for (int i = 0; i < 6; i++)
				{
					// Ring1 to Ring6 are tagged Scenario. Each gets its own Material, Sky1 to
					// Sky6.
					rings[i] = Obj("Ring" + (i + 1), null, "Scenario");
					Material sky = new Material("Sky" + (i + 1));
					rings[i].Add<RingSkybox>(r => r.skyBox = sky);
				}
				shopItem = Obj("ShopItem");
				UISprite icon = Sprite("Icon", shopItem, "");
				UILabel itemName = Label("Name", shopItem), desc = Label("Desc", shopItem);
				BotonBuy buy = Button("Buy", shopItem).Add<BotonBuy>();
				// The shop item's child icon, two labels and Buy button are wired into
				// ItemShopUnit after all of them exist.
				shopItem.Add<ItemShopUnit>(u => { u.itemSprite = icon; u.itemName = itemName; u.itemDesc = desc; u.itemBuyButton = buy; });
			});
		}

		static GameObject Fighter(string name, string tag)
		{
			GameObject go = Obj(name, null, tag);
			go.Add<CharacterController>();
			Animator animator = go.Add<Animator>();
			// Every attack clip gets an AttackMotionFinished event at its own length, for example
			// Combo at 0.8 s.
			foreach (var clip in AttackClips) animator.AddClipEvent(clip.parameter, clip.length, "AttackMotionFinished");
			go.Add<AudioSource>();
			return go;
		}
	}
}
