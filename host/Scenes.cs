// One builder per build index, in GameManager.Escenas order, making each scene's objects as its
// scene file would: names, tags, components, plain inspector values and references.
using System.Linq;
using UnityEngine;
using static Host.Build;

namespace Host
{
	static class Scenes
	{
		/// <summary>
		/// Set by Register before any scene is loaded; every builder below reads the prefabs from
		/// it.
		/// </summary>
		static Prefabs prefabs;

		public static void Register(Prefabs made)
		{
			prefabs = made;
			// Build index 0 is Splash, the scene Boot loads first.
			Engine.RegisterScene(0, Splash);
			Engine.RegisterScene(1, MainMenu);
			Engine.RegisterScene(2, Selection);
			Engine.RegisterScene(3, ChampionshipBrowser);
			Engine.RegisterScene(4, Options);
			Engine.RegisterScene(5, Battle);
			Engine.RegisterScene(6, Results);
			Engine.RegisterScene(7, Improvements);
			Engine.RegisterScene(8, Shop);
		}

		static InAppShop.Improvement[] Levels(string stat)
		{
			// Three levels per stat, with price 500 × level. Levels("Health") gives "Health 1" at
			// 500 with x1.1, "Health 2" at 1000 with x1.25 and "Health 3" at 1500 with x1.5, and
			// icons health1 to health3.
			return new[] { 1.1f, 1.25f, 1.5f }.Select((value, i) => new InAppShop.Improvement
			{
				name = stat + " " + (i + 1), price = 500 * (i + 1), description = stat + " x" + value, value = value, iconName = stat.ToLower() + (i + 1),
			}).ToArray();
		}

		/// <summary>
		/// Scene 0 is the only builder that makes the GameManager, InAppShop, IAP Manager,
		/// AdManager and ConnectGooglePlay objects.
		/// </summary>
		static void Splash()
		{
			MainCamera().Add<logoMitato>(l => l._timeStamp = 2.5f);
			GameObject gm = Obj("GameManager");
			gm.Add<AudioSource>();
			gm.Add<GameManager>(g =>
			{
				g._withCubeMap = true;
				// Equals prefabs.rings.Length, which is 6.
				g._numRings = prefabs.rings.Length;
				g.menuMusic = Clip("MenuMusic");
				g.battleMusic = Clip("BattleMusic");
				// ToArray gives GameManager its own copies of the name lists. The enemy, ring and
				// player arrays below are passed by reference, so GameManager shares them with
				// Prefabs.
				g._mechasNames = Prefabs.FighterNames.ToArray();
				g._stagesNames = Prefabs.StageNames.ToArray();
				g._enemies = prefabs.enemies;
				g._scenarios = prefabs.rings;
				g._skins = prefabs.players;
			});
			Obj("InAppShop").Add<InAppShop>(s =>
			{
				s.GoldBuyUnits = new[]
				{
					new InAppShop.GoldBuyUnit { itemBuyType = InAppShop.ItemType.Gas, name = "Energy cells", desc = "8 energy cells", iconName = "energy8", cantidad = 8, precio = 100 },
					new InAppShop.GoldBuyUnit { itemBuyType = InAppShop.ItemType.Gas, name = "Energy tank", desc = "20 energy cells", iconName = "energy20", cantidad = 20, precio = 220 },
					new InAppShop.GoldBuyUnit { itemBuyType = InAppShop.ItemType.DeathPotion, name = "Death potion", desc = "Back to life once", iconName = "death_potion", cantidad = 1, precio = 300 },
					new InAppShop.GoldBuyUnit { itemBuyType = InAppShop.ItemType.HealthPotion, name = "Health potion", desc = "One health potion", iconName = "health_potion", cantidad = 1, precio = 150 },
					new InAppShop.GoldBuyUnit { itemBuyType = InAppShop.ItemType.StaminaPotion, name = "Stamina potion", desc = "One stamina potion", iconName = "stamina_potion", cantidad = 1, precio = 150 },
				};
				// An empty array rather than null, so the iOS list is present but has no units.
				s.IOSGoldBuyUnits = new InAppShop.GoldBuyUnit[0];
				// Quick-game prizes rise by 10 per fighter, from 50 for the first to 200 for the
				// sixteenth. Championship prizes rise by 25, from 100 to 475.
				s.premiosSPQuick = Enumerable.Range(0, 16).Select(i => 50 + 10 * i).ToArray();
				s.premiosSPChampion = Enumerable.Range(0, 16).Select(i => 100 + 25 * i).ToArray();
				s.ImprovementForce = Levels("Strength");
				s.ImprovementHealth = Levels("Health");
				s.ImprovementSpeed = Levels("Speed");
				s.ImprovementStamina = Levels("Stamina");
				// One purchase record per fighter, 16 in all, each starting as a default instance.
				s.purchasedList = Enumerable.Range(0, 16).Select(i => new InAppShop.mechaPurchase()).ToArray();
			});
			GameObject iap = Obj("IAP Manager");
			iap.Add<SIS.DBManager>();
			iap.Add<SIS.IAPManager>();
			iap.Add<SIS.IAPListener>(l => l.debug = true);
			Obj("AdManager").Add<AdManager>();
			Obj("ConnectGooglePlay").Add<ConnectGooglePlay>();
		}

		static void MainMenu()
		{
			GameObject ui = Obj("UI Root");
			UILabel loading = Label("LoadingLabel", ui, "loading...");
			// The loading label is made first so that MainMenuManager can be given a reference to
			// it.
			MainCamera().Add<MainMenuManager>(m => m.loadingLbl = loading);
			// Only these five buttons carry a target scene; the menu buttons after them keep the
			// default None.
			MenuButton("QuickGame", ui, BotonMenu.Botones.eIrAEscena, GameManager.Escenas.QuickGame);
			MenuButton("Championship", ui, BotonMenu.Botones.eIrAEscena, GameManager.Escenas.Championship);
			MenuButton("Options", ui, BotonMenu.Botones.eIrAEscena, GameManager.Escenas.Options);
			MenuButton("Improvements", ui, BotonMenu.Botones.eIrAEscena, GameManager.Escenas.Improvements);
			MenuButton("Shop", ui, BotonMenu.Botones.eIrAEscena, GameManager.Escenas.Shop);
			MenuButton("Leaderboard", ui, BotonMenu.Botones.Leaderboard);
			MenuButton("Achievements", ui, BotonMenu.Botones.Achievements);
			MenuButton("MoreGames", ui, BotonMenu.Botones.MoreGames);
			MenuButton("Pro", ui, BotonMenu.Botones.Pro);
			MenuButton("Reset", ui, BotonMenu.Botones.Reset);
			Label("GoldLabel", ui).gameObject.Add<UIUpdateGasGold>();
			// The gold label keeps its default, and setting isGold to false makes the second label
			// an energy counter.
			Label("EnergyLabel", ui).gameObject.Add<UIUpdateGasGold>(u => u.isGold = false);
			Sprite("AdBanner", ui, "banner").gameObject.Add<RepositionNGUI>(r => { r.proDispl = RepositionNGUI.VertDispl.Full; r.starappDispl = RepositionNGUI.VertDispl.Full; });
			Sprite("ProBadge", ui, "pro_badge").gameObject.Add<RepositionNGUI_Test>(r => r.proDispl = RepositionNGUI_Test.VertDispl.Half);
			Sprite("TapToPlay", ui, "tap_to_play").gameObject.Add<UIBlinkSprite>();
			GameObject showcase = Obj("Showcase");
			// The showcase fighter stands at z = 3. Its playerStatus is off, and its animation
			// script is flagged isIA and spins through AutoRotate.
			showcase.transform.position = new Vector3(0f, 0f, 3f);
			showcase.Add<Animator>();
			showcase.Add<playerStatus>().Disabled();
			showcase.Add<playerAnimationMecanim>(a => { a.isIA = true; a.BloodSplatter = prefabs.blood; });
			showcase.Add<AutoRotate>();
			showcase.Add<RandomFightMecanim>();
		}

		/// <summary>The energy shop popup of the selection and results screens.</summary>
		static GameObject EnergyShopPanel(GameObject ui)
		{
			// The panel starts inactive, so Show and press find nothing inside it until something
			// opens it.
			GameObject panel = Obj("ShopPanel", ui, null, false);
			Button("WatchVideo", panel).Add<BotonEnergyWatchVideo>();
			// itemChosen 0 selects the first entry.
			Button("BuyEnergy", panel).Add<BotonBuy>(b => b.itemChosen = 0);
			Button("Close", panel).Add<BotonClosePopup>();
			Label("EnergyLabel", panel).gameObject.Add<UIUpdateGasGold>(u => u.isGold = false);
			Label("VideosLabel", panel).gameObject.Add<UIUpdateVideos>();
			return panel;
		}

		static Animation Fade(GameObject ui)
		{
			// The fade object starts inactive; Championship switches it on as soon as it is built,
			// while Selection leaves it off.
			return Obj("FadeIn", ui, null, false).Add<Animation>();
		}

		static void Selection()
		{
			GameObject ui = Obj("UI Root");
			GameObject characters = Obj("CharacterSelect", ui);
			GameObject mechas = Obj("Mechas", characters);
			for (int i = 0; i < 16; i++)
				Button("Fighter" + (i + 1).ToString("00"), mechas).GetComponent<UISprite>().spriteName = (i + 1).ToString("00");
			// CharacterUnit is added only after all 16 buttons exist, walking the Mechas children
			// in creation order.
			foreach (GameObject unit in mechas.transform.Cast<Transform>().Select(t => t.gameObject)) unit.Add<CharacterUnit>();
			GameObject p1 = Sprite("MarkerP1", characters, "p1").gameObject, p2 = Sprite("MarkerP2", characters, "p2").gameObject;
			GameObject p1p2 = Sprite("MarkerP1P2", characters, "p1p2").gameObject;
			UISprite faceP1 = Sprite("FaceP1", characters, ""), faceP2 = Sprite("FaceP2", characters, "");
			UILabel nameP1 = Label("NameP1", characters), nameP2 = Label("NameP2", characters);
			characters.Add<CharacterSelect>(c =>
			{
				c.spriteP1 = p1; c.spriteP2 = p2; c.spriteP1P2 = p1p2;
				c.spriteFaceP1 = faceP1; c.spriteFaceP2 = faceP2; c.nameP1 = nameP1; c.nameP2 = nameP2;
				c.mechas = mechas;
				// Gives one locked sprite name per fighter, "01_locked" to "16_locked".
				c.lockedList = Enumerable.Range(1, 16).Select(i => i.ToString("00") + "_locked").ToArray();
				c.lockedPrefab = prefabs.lockIcon;
			});

			GameObject stageSelect = Obj("StageSelect", ui);
			GameObject stages = Obj("Stages", stageSelect);
			// Six stage buttons, Stage1 to Stage6, each with a StageUnit.
			for (int i = 0; i < 6; i++) Button("Stage" + (i + 1), stages).Add<StageUnit>();
			UISprite stagePicture = Sprite("StagePicture", stageSelect, "");
			UILabel stageName = Label("StageName", stageSelect), stageNumber = Label("StageNumber", stageSelect);
			GameObject stagePanel = Obj("StagePanel", stageSelect, null, false);
			stageSelect.Add<StageSelect>(s =>
			{
				s.spriteStage = stagePicture; s.stageName = stageName; s.stageNumber = stageNumber;
				s.stages = stages; s.stagePanel = stagePanel;
			});

			UISprite lockEnemy = Sprite("LockEnemy", ui, "lock"), lockStage = Sprite("LockStage", ui, "lock"), lockSkin = Sprite("LockSkin", ui, "lock");
			MenuButton("Left", ui, BotonMenu.Botones.eLeft);
			MenuButton("Right", ui, BotonMenu.Botones.eRight);
			MenuButton("Continue", ui, BotonMenu.Botones.eContinue);
			MenuButton("Back", ui, BotonMenu.Botones.eBack);
			// The label exists but is disabled, so Describe prints nothing for it.
			Label("LoadingLabel", ui, "loading...").enabled = false;
			GameObject shopPanel = EnergyShopPanel(ui);
			Animation fade = Fade(ui);
			// SelectionManager is added last, once the locks, fade and shop panel it is wired to
			// already exist.
			MainCamera().Add<SelectionManager>(m =>
			{
				m._candadoEnemy = lockEnemy; m._candadoStage = lockStage; m._candadoSkin = lockSkin;
				m._cubeMap = prefabs.cubeMap; m.FadeIn = fade; m.ShopPanel = shopPanel;
			});
		}

		static void ChampionshipBrowser()
		{
			GameObject ui = Obj("UI Root");
			// Only the first 7 fighters are used here, so the browser places enemies[0] to
			// enemies[6] and players[0] to players[6].
			const int bosses = 7;
			GameObject[] enemies = new GameObject[bosses], skins = new GameObject[bosses];
			for (int i = 0; i < bosses; i++)
			{
				// Boss i stands at x = 10i with a ring parented under it. The ring index wraps, so
				// the seventh boss (i = 6) reuses Ring1; the player skins stand in a second row at
				// z = 20.
				enemies[i] = Place(prefabs.enemies[i], new Vector3(10f * i, 0f, 0f));
				Place(prefabs.rings[i % prefabs.rings.Length], new Vector3(10f * i, 0f, 0f), enemies[i]);
				skins[i] = Place(prefabs.players[i], new Vector3(10f * i, 0f, 20f));
			}
			UILabel title = Label("Title", ui);
			UISprite lockIcon = Sprite("Lock", ui, "lock", false);
			GameObject skinRing = Obj("SkinRing");
			MenuButton("Left", ui, BotonMenu.Botones.eLeft);
			MenuButton("Right", ui, BotonMenu.Botones.eRight);
			MenuButton("Continue", ui, BotonMenu.Botones.eContinue);
			MenuButton("Back", ui, BotonMenu.Botones.eBack);
			Animation fade = Fade(ui);
			// The fade starts active here, unlike in Selection.
			fade.gameObject.SetActive(true);
			MainCamera().Add<ChampionshipGameManager>(c =>
			{
				c._enemies = enemies; c._skins = skins;
				// Enemy and skin share the same fixed position.
				c._fixedPositionEnemy = new Vector3(0f, 1.5f, -4f);
				c._fixedPositionSkin = new Vector3(0f, 1.5f, -4f);
				c._topText = title; c._candado = lockIcon;
				c._cubeMap = prefabs.cubeMap; c.skinRing = skinRing; c.FadeIn = fade;
			});
		}

		static void Options()
		{
			GameObject ui = Obj("UI Root");
			UIButton pro = Button("ProController", ui).GetComponent<UIButton>();
			// Each controller button is told which control mode it stands for, pro or basic.
			pro.gameObject.Add<BotonOpciones>(b => b._yoSoy = BotonOpciones.BotonesOpciones.eControlModePro);
			UIButton standard = Button("StandardController", ui).GetComponent<UIButton>();
			standard.gameObject.Add<BotonOpciones>(b => b._yoSoy = BotonOpciones.BotonesOpciones.eControlModeBasic);
			// Each mode has an "on" and an "off" background; OptionManager receives all four
			// objects.
			GameObject pro1 = Sprite("ProBackground1", ui, "bg_on").gameObject, pro2 = Sprite("ProBackground2", ui, "bg_off").gameObject;
			GameObject std1 = Sprite("StandardBackground1", ui, "bg_on").gameObject, std2 = Sprite("StandardBackground2", ui, "bg_off").gameObject;
			// The slider object gets a UISlider first, so the slide command can find it by name
			// and set its value.
			Obj("MusicSlider", ui).Add<UISlider>().gameObject.Add<SaveVolumeSlider>(s => s.SliderType = SaveVolumeSlider.sliderType.Music);
			MenuButton("Back", ui, BotonMenu.Botones.eBack);
			MenuButton("ResetSaveData", ui, BotonMenu.Botones.eResetSaveData);
			MainCamera().Add<OptionManager>(o =>
			{
				o._proController = pro; o._standardController = standard;
				o._proControllerBackground1 = pro1; o._proControllerBackground2 = pro2;
				o._standardControllerBackground1 = std1; o._standardControllerBackground2 = std2;
			});
		}

		/// <summary>
		/// A bare EasyButton with no sprite, button or collider; the touch and release commands
		/// find it by name.
		/// </summary>
		static EasyButton TouchButton(string name, GameObject parent) { return Obj(name, parent).Add<EasyButton>(); }

		static void Battle()
		{
			GameObject ui = Obj("UI Root");
			// Both HUDs start inactive. The standard HUD holds four buttons and the pro HUD holds
			// six, and both HUDs name their button parent "Buttons".
			GameObject hudStandard = Obj("HUDStandard", ui, null, false);
			hudStandard.Add<HUDAdapterIOS>();
			EasyJoystick stick = Obj("Joystick", hudStandard).Add<EasyJoystick>();
			GameObject standardButtons = Obj("Buttons", hudStandard);
			EasyButton[] buttons = { TouchButton("Guard", standardButtons), TouchButton("Punch", standardButtons), TouchButton("Kick", standardButtons), TouchButton("Combo", standardButtons) };
			GameObject hudPro = Obj("HUDPro", ui, null, false);
			hudPro.Add<HUDAdapterIOS>();
			EasyJoystick stickPro = Obj("JoystickPro", hudPro).Add<EasyJoystick>();
			GameObject proButtons = Obj("Buttons", hudPro);
			EasyButton[] buttonsPro =
			{
				TouchButton("GuardPro", proButtons), TouchButton("PunchLeft", proButtons), TouchButton("PunchRight", proButtons),
				TouchButton("KickLeft", proButtons), TouchButton("KickRight", proButtons), TouchButton("ComboPro", proButtons),
			};
			// InputMngr gets both joysticks and both button sets, whichever HUD is later shown.
			Obj("InputManager", ui).Add<InputMngr>(m => { m.joystick = stick; m.joystickPro = stickPro; m.buttons = buttons; m.buttonsPro = buttonsPro; });

			// The pause panel is made before the HUD, so the Pause button can be given a reference
			// to it.
			GameObject pausePanel = Obj("PausePanel", ui, null, false);
			GameObject hud = Obj("HUD", ui);
			Button("Pause", hud).Add<ElementoHUD>(e => { e._me = ElementoHUD.HUDElements.ePause; e.panelPause = pausePanel; });
			// Each bar is an empty object with a child sprite named "bar". A fill below 1 on that
			// sprite shows in Show as a percentage.
			foreach (var bar in new[] { ("LifePlayer", ElementoHUD.HUDElements.eLifePlayer), ("LifeEnemy", ElementoHUD.HUDElements.eLifeEnemy), ("StaminaPlayer", ElementoHUD.HUDElements.eStaminaPlayer), ("StaminaEnemy", ElementoHUD.HUDElements.eStaminaEnemy) })
			{
				GameObject element = Obj(bar.Item1, hud);
				Sprite(bar.Item1 + "Bar", element, "bar");
				element.Add<ElementoHUD>(e => e._me = bar.Item2);
			}
			GameObject clock = Obj("Clock", hud);
			Label("Time", clock);
			clock.Add<ElementoHUD>(e => e._me = ElementoHUD.HUDElements.eTime);
			Sprite("FacePlayer", hud, "").gameObject.Add<AssignFaceUI>();
			Sprite("FaceEnemy", hud, "").gameObject.Add<AssignFaceUI>(a => a.isPlayer = false);
			Label("NamePlayer", hud).gameObject.Add<AssignNameUI>();
			Label("NameEnemy", hud).gameObject.Add<AssignNameUI>(a => a.isPlayer = false);
			UISprite win1P = Sprite("Winner1Player", hud, "win"), win2P = Sprite("Winner2Player", hud, "win");
			UISprite win1E = Sprite("Winner1Enemy", hud, "win"), win2E = Sprite("Winner2Enemy", hud, "win");

			// LevelManager sits at the root, outside the UI, and carries its own tag and
			// AudioSource.
			GameObject levelObject = Obj("LevelManager", null, "LevelManager");
			levelObject.Add<AudioSource>();
			GameObject combosPanel = Obj("CombosPanel", ui, null, false);
			Button("Close", combosPanel).Add<BotonPopUp>(b => b._boton = BotonPopUp.BotonesMenuPause.Close);
			// The callback runs inside Add straight away. Each pause button therefore gets its own
			// kind and the same combos panel, which is made inactive just above.
			foreach (var entry in new[] { ("Continue", BotonPopUp.BotonesMenuPause.eContinue), ("Retry", BotonPopUp.BotonesMenuPause.eRetry), ("Exit", BotonPopUp.BotonesMenuPause.eExit), ("Combos", BotonPopUp.BotonesMenuPause.Combos) })
				Button(entry.Item1, pausePanel).Add<BotonPopUp>(b => { b._boton = entry.Item2; b.CombosPanel = combosPanel; });

			GameObject potionPanel = Obj("PotionPanel", ui, null, false);
			Button("WatchVideo", potionPanel).Add<BotonDeathPotion>(b => b._boton = BotonDeathPotion.BotonesPotion.WatchVideo);
			Button("UsePotion", potionPanel).Add<BotonDeathPotion>(b => b._boton = BotonDeathPotion.BotonesPotion.UsePotion);
			Button("Close", potionPanel).Add<BotonDeathPotion>(b => b._boton = BotonDeathPotion.BotonesPotion.Close);
			Label("PotionCount", potionPanel).gameObject.Add<UIUpdatePotions>(u => u.potionType = UIUpdatePotions.Potions.Death);
			Label("EnergyLabel", potionPanel).gameObject.Add<UIUpdateGasGold>(u => u.isGold = false);
			Label("VideosLabel", potionPanel).gameObject.Add<UIUpdateVideos>();

			// Each round and result banner is an active object under the UI root with an
			// Animation; LevelManager receives their GameObjects.
			Animation Shown(string name) { return Obj(name, ui).Add<Animation>(); }
			Animation roundOne = Shown("RoundOne"), roundTwo = Shown("RoundTwo"), roundThree = Shown("RoundThree");
			Animation fight = Shown("Fight"), knockOut = Shown("KnockOut"), timeOut = Shown("TimeOut");
			levelObject.Add<LevelManager>(l =>
			{
				l.BellAudio = Clip("Bell"); l.PeopleAudio = Clip("People"); l.ApplauseAudio = Clip("Applause");
				l.fightAudio = Clip("Fight"); l.gameoverAudio = Clip("GameOver"); l.youLoseAudio = Clip("YouLose"); l.youWinAudio = Clip("YouWin");
				l.round_one = roundOne.gameObject; l.round_two = roundTwo.gameObject; l.round_three = roundThree.gameObject;
				l.fight = fight.gameObject; l.knock_out = knockOut.gameObject; l.time_out = timeOut.gameObject;
				l.panelDeathPotion = potionPanel;
				l.Winner1Player = win1P; l.Winner2Player = win2P; l.Winner1Enemy = win1E; l.Winner2Enemy = win2E;
				l._cubeMap = prefabs.cubeMap;
			});
			MainCamera().Add<GameCamera>(c =>
			{
				// The camera sits at y = 1.8 and z = -3.5, tilted 10 degrees down, and moves to
				// (0, 3, -8) when the fight ends.
				c._camPosition = new Vector3(0f, 1.8f, -3.5f);
				c._camRotation = new Vector3(10f, 0f, 0f);
				c.endFightPosition = new Vector3(0f, 3f, -8f);
			});
			Obj("KeyComboMngr").Add<KeyComboMngr>();
		}

		static void Results()
		{
			GameObject ui = Obj("UI Root");
			UILabel result = Label("ResultLabel", ui), detail = Label("ResultDetail", ui);
			GameObject winPanel = Obj("WinPanel", ui);
			// The win panel starts open and the world champion panel starts closed.
			GameObject championPanel = Obj("WorldChampionPanel", ui, null, false);
			GameObject next = MenuButton("NextBattle", ui, BotonMenu.Botones.eNextBattle).gameObject;
			// The "next\nfight" text sits on a child label, and Show prints it as "next\nfight".
			Label("Text", next, "next\nfight");
			GameObject cont = MenuButton("Continue", ui, BotonMenu.Botones.eContinue).gameObject;
			MenuButton("Back", ui, BotonMenu.Botones.eBack);
			GameObject shopPanel = EnergyShopPanel(ui);
			MainCamera().Add<ResultManager>(r =>
			{
				r._textLabel = result; r._textLabelAuxiliar = detail; r._continueButton = cont;
				r._worldChampionPanel = championPanel; r._winPanel = winPanel; r.ShopPanel = shopPanel;
			});
		}

		static void Improvements()
		{
			GameObject ui = Obj("UI Root");
			UILabel loading = Label("LoadingLabel", ui, "loading...");
			MainCamera().Add<InAppManager>(m => m.loadingLbl = loading);
			Sprite("BodyP1", ui, "01");
			Label("Player1Name", ui);
			Button("Left", ui).Add<BotonSidesImprove>();
			Button("Right", ui).Add<BotonSidesImprove>(b => b.isLeft = false);
			string[] stats = { "Strength", "Health", "Speed", "Stamina" };
			for (int i = 0; i < 4; i++)
			{
				// The loop index is copied so each BotonSelectImprove gets its own value, 0 to 3,
				// in the order of stats.
				int index = i;
				Button(stats[i], ui).Add<BotonSelectImprove>(b => b.improvementIndex = index);
			}
			// Each "Now" and "Next" stat label also carries a UIBlinkLabel.
			UILabel Blinking(string name) { UILabel label = Label(name, ui); label.gameObject.Add<UIBlinkLabel>(); return label; }
			UILabel statName = Label("ImprovementName", ui), levelLeft = Label("LevelLeft", ui), levelRight = Label("LevelRight", ui);
			UILabel forceL = Blinking("StrengthNow"), hpL = Blinking("HealthNow"), speedL = Blinking("SpeedNow"), staminaL = Blinking("StaminaNow");
			UILabel forceR = Blinking("StrengthNext"), hpR = Blinking("HealthNext"), speedR = Blinking("SpeedNext"), staminaR = Blinking("StaminaNext");
			UILabel price = Label("Price", ui);
			GameObject message = Label("BuyMessage", ui).gameObject;
			// The message object is created before the Buy button so the button can hold a
			// reference to it.
			BotonBuyImprove buy = Button("Buy", ui).Add<BotonBuyImprove>(b => b.buyedMsg = message);
			Obj("Details", ui).Add<UIFillImprovement>(f =>
			{
				f.improvementNameLbl = statName; f.levelLeft = levelLeft; f.levelRight = levelRight;
				f.forceLeft = forceL; f.hpLeft = hpL; f.speedLeft = speedL; f.staminaLeft = staminaL;
				f.forceRight = forceR; f.hpRight = hpR; f.speedRight = speedR; f.staminaRight = staminaR;
				f.improveButton = buy; f.goldPrice = price;
			});
			Label("GoldLabel", ui).gameObject.Add<UIUpdateGasGold>();
			MenuButton("Back", ui, BotonMenu.Botones.eBack);
		}

		static void Shop()
		{
			GameObject ui = Obj("UI Root");
			UILabel loading = Label("LoadingLabel", ui, "loading...");
			MainCamera().Add<InAppManager>(m => m.loadingLbl = loading);
			// Only the choose panel starts open; the coins and items panels start inactive.
			GameObject choose = Obj("ChoosePanel", ui), coins = Obj("CoinsPanel", ui, null, false), items = Obj("ItemsPanel", ui, null, false);
			foreach (var entry in new[] { ("ChooseButton", BotonShopType.ShopOptions.ChoosePanel), ("CoinsButton", BotonShopType.ShopOptions.MoneyShop), ("ItemsButton", BotonShopType.ShopOptions.ItemsShop) })
				Button(entry.Item1, ui).Add<BotonShopType>(b => { b.shopType = entry.Item2; b.panelShopChoose = choose; b.panelShopMoney = coins; b.panelShopItems = items; });
			foreach (string pack in new[] { "tiny_coin_pack", "medium_coin_pack", "big_coin_pack", "huge_coin_pack", "massive_coin_pack", "full_energy_pack", "death_potion" })
				Button(pack, coins).Add<SIS.IAPItem>(i => { i.productId = pack; i.type = SIS.IAPType.consumable; });
			UILabel storeMessage = Label("StoreMessage", coins);
			coins.Add<SIS.ShopManager>(s => s.messageLabel = storeMessage);
			GameObject grid = Obj("ItemGrid", items);
			Obj("Grid", grid).Add<UIGrid>();
			// The grid is filled from the shop item prefab, with showMoneyItems set to false.
			grid.Add<PopulateItemGrid>(p => { p.itemPrefab = prefabs.shopItem; p.showMoneyItems = false; });
			Label("MessageLbl", ui);
			Label("GoldLabel", ui).gameObject.Add<UIUpdateGasGold>();
			Label("EnergyLabel", ui).gameObject.Add<UIUpdateGasGold>(u => u.isGold = false);
			Label("PotionLabel", ui).gameObject.Add<UIUpdatePotions>(u => u.potionType = UIUpdatePotions.Potions.Death);
			Label("VideosLabel", ui).gameObject.Add<UIUpdateVideos>();
			// Unlike the energy panels in Selection and Results, this popup starts active.
			GameObject popup = Obj("EnergyPopup", ui);
			Button("WatchVideo", popup).Add<BotonEnergyWatchVideo>();
			Button("Close", popup).Add<BotonClosePopup>();
			MenuButton("Back", ui, BotonMenu.Botones.eBack);
		}
	}
}
