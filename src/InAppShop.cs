/*
 * Keeps the player's inventory of gold, gas, videos, three potion counts and per-mecha upgrade
 * levels. It persists them either through the SIS DBManager or through PlayerPrefs, as chosen by
 * isUsingSIS. Each Add or Sustract method changes a field and then calls the matching Save method,
 * and each single-value Save ends by stamping dateLastSavedData. Start waits a second, optionally
 * wipes the data, reads every value back and schedules ReloadGasTank and ReloadVideosTank, which
 * refill gas and videos from the time passed since their saved dates. Dates are stored as the
 * string form of DateTime.ToBinary.
 */
using UnityEngine;
using System.Collections;
using System;
using SimpleJSON;

public class InAppShop : Singletone<InAppShop>
{
	public enum ItemType
	{
		Money,
		Gas,
        HealthPotion,
        StaminaPotion,
        DeathPotion
	};

	[System.Serializable]
	public class GoldBuyUnit
	{
		public ItemType			itemBuyType;
        public string			name;
		public string			desc;
		public string			iconName;
		public int			    cantidad		= 50;
        public float			precio			= 1.00f;
    }

    /// <summary>
    /// Upper clamp for gasTank in memory and for the "gas" fund in SIS.
    /// </summary>
    public const int MAXIMUM_GAS_TANK = 40;
    public const int MAXIMUM_VIDEOS   = 5; 
    public const int MAXIMUM_IMPROVEMENTS = 3; // Mejoras/Actualizaciones maximas para un mecha
	
    //---- Niveles/Improvements que el jugador puede obtener para sus mechas
    [System.Serializable]
    public enum Level
    {
        None,
        Level1,
        Level2,
        Level3
    }

    [System.Serializable]
    public class mechaPurchase
    {
        public Level purchasedForce;
        public Level purchasedLife;
        public Level purchasedSpeed;
        public Level purchasedStamina;
    }

	//---- variables de la tienda
    [Comment("Borrado de las claves internas del juego", "Borrara todas las claves de InApp guardadas con PlayerPrefs", "Color.red", 5)]
    public int Comentario1;
    [Colorize("Color.red", true)]
    public bool deleteAllKeys = false;
    [Colorize("Color.red", true)]
    public bool isUsingSIS = false;

    [Comment("Inventario inicial del jugador", "Inventario en oro, gas, etc... que tiene el jugadoral iniciar una nueva partida", "Color.red", 5)]
    public int Comentario2;
    public int      goldCurrency     = 5000;
    [HideInInspector]
    public DateTime dateLastSavedData;          // Fecha hora y minutos de la última vez que se jugo por última vez
    public int      gasTank          = InAppShop.MAXIMUM_GAS_TANK; // Oxigeno/Estamina/Energia que tiene el robot para realizar acciones de ataque
    public int      videos           = InAppShop.MAXIMUM_VIDEOS; // Número de videos que tiene el insgnia para pedir el gasolina
    public int      gasRechargeTime  = 5;            // Tiempo en minutos para recargar cada unidad de gasolina
    public int      videosRechargeTime = 720;        // 12 horas para recargar x videos que se pueden ver
    /// <summary>
    /// Recomputed from gasTank after gas changes and reads; ReloadGasTank does nothing while it is
    /// true.
    /// </summary>
    private bool    isGasTankFull    = true;

    public bool     videoForRechargeEnergy = false; // Presionó ver un video para recargar la Energia de los robots.
    public int      healthPotion = 0;
    public int      staminaPotion = 0;
    public int      deathPotion = 0;

    [HideInInspector]
    public int      goldAmountOffLine = 5000;

    [Comment("Tiempo Recarga de Gas (minutos)", "Tiempo en minutos que tarda en recargarse cada uno de las 5 partes de la gasolina", "Color.red", 5)]
    public int Comentario12;

    //---- Lingotes de compra (paquetes)
    [Comment("Lingotes a la venta", "Datos de los paquetes de lingotes que estan a la venta con su precio.", "Color.red", 5)]
    public int Comentario3;
    public GoldBuyUnit[]        GoldBuyUnits;
    public GoldBuyUnit[]        IOSGoldBuyUnits;
    [HideInInspector]
    public DateTime gasSavedDate;
    public DateTime videosSavedDate;

    /// <summary>
    /// Scratch values shared by ReloadGasTank and ReloadVideosTank; each call overwrites them.
    /// </summary>
    private DateTime dateCurrent;
    private TimeSpan dateDiff;
    
    //---- Premios para ganar el modo campeonato
    [Comment("Oro Conseguido por combate ganado", "Lingotes recibidos dependiendo de la dificultad del combate ganado por el jugador", "Color.red", 5)]
    public int Comentario4;
    [System.Serializable]
    public class Premios
    {
        public int character1    = 1;
        public int character2    = 2;
        public int character3    = 3;
        public int character4    = 4;
        public int character5    = 5;
        public int character6    = 6;
        public int character7    = 7;
        public int character8    = 8;
        public int character9    = 9;
        public int character10   = 10;
        public int character11   = 11;
        public int character12   = 12;
        public int character13   = 13;
        public int character14   = 14;
        public int character15   = 15;
        public int character16   = 16;
    }

    //---- Mejoras/Actualizaciones para los robots/mechas del jugador
    [Comment("Datos de Mejoras/Actualizaciones del jugador", "Datos de las mejoras que recibiran los personajes (vida, fuerza, velocidad, desbloqueo de un persoanje nuevo, etc).", "Color.red", 5)]
    public int Comentario5;
    [System.Serializable]
    public class Improvement
    {
        public string   name = string.Empty;
        public int     price = 5;
        public string description = string.Empty;
        /// <summary>
        /// Limits the inspector slider for the multiplier to the range 1 to 2.
        /// </summary>
        [Range(1.0f, 2.0f)]
        public float       value = 1;
        public string   iconName = string.Empty;
    }

    public int[] premiosSPQuick = new int[16];
    public int premioEspecialChampion = 200;
    public int[] premiosSPChampion = new int[16];

    public Improvement[]    ImprovementForce;
    public Improvement[]    ImprovementHealth;
    public Improvement[]    ImprovementSpeed;
    public Improvement[]    ImprovementStamina;

    //---- Estado actual de las mejoras adquiridas por el jugador para cada uno de sus robots/mechas
    [Comment("Mejoras conseguidas en los Robots", "Mejoras conseguidas/compradas para los mechas en la tienda.", "Color.red", 5)]
    public int Comentario6;
    /// <summary>
    /// The read, reset and save loops index it by mecha from 0 to _numSkins-1. So _numSkins must
    /// not exceed 16, and every element used must be non-null.
    /// </summary>
    public mechaPurchase[] purchasedList = new mechaPurchase[16];

    public void ResetValuesToDefault()
    {
        // Sets the last-saved date a century back, while the gas and video dates below start from
        // now.
        dateLastSavedData = DateTime.Now.AddYears(-100);
        goldCurrency = 5000;
        goldAmountOffLine = 5000;
        gasTank = InAppShop.MAXIMUM_GAS_TANK;
        videos = InAppShop.MAXIMUM_VIDEOS;
        healthPotion = 0;
        staminaPotion = 0;
        deathPotion = 0;

        gasSavedDate = DateTime.Now;
        videosSavedDate = DateTime.Now;

        for (int i = 0; i < Singletone<GameManager>.instance._numSkins; i++)
        {
            purchasedList[i].purchasedForce = Level.None;
            purchasedList[i].purchasedLife = Level.None;
            purchasedList[i].purchasedSpeed = Level.None;
            purchasedList[i].purchasedStamina = Level.None;
        }
    }

    public void ResetAll()
    {
        if (isUsingSIS)
        {
            SIS.DBManager.ClearAll();
            // Reruns Init on the DBManager attached to the object named "IAP Manager".
            // GameObject.Find returns null when no such object exists, and this line then throws.
            GameObject.Find("IAP Manager").GetComponent<SIS.DBManager>().Init();
            Debug.Log("JSON Reseted: " + SIS.DBManager.GetJSONString());
        }
        else
        {
            PlayerPrefs.DeleteAll();
        }
        ResetValuesToDefault();
        

        // These three SetFunds calls run whichever backend is selected; the Save calls that follow
        // go through the selected one.
        SIS.DBManager.SetFunds("coins", goldCurrency);
        SIS.DBManager.SetFunds("gas", gasTank);
        SIS.DBManager.SetFunds("videos", videos);
        SaveGoldOfflineValue();

        SaveGasDate();
        SaveVideosDate();
        SaveHealthValue();
        SaveStaminaValue();
        SaveDeathValue();

        SavePurchasedProps();

        Debug.Log("JSON After: " + SIS.DBManager.GetJSONString());
    }

	public void	UpdateSISGold(int _goldCoins)
	{	
        // Acts only in SIS mode. It copies the given balance into goldCurrency without writing it
        // back as funds and only refreshes the last-saved date.
        if (!isUsingSIS) return;

        this.goldCurrency = _goldCoins;

        SaveDateLastData();
	}

	public void AddGold(int _goldCoins)
	{
        //increase gold
        this.goldCurrency += _goldCoins;
        
		// SaveGoldValues receives the change, not the new total, and the PlayerPrefs path stores
		// goldCurrency, so the field must be updated first.
		SaveGoldValues(_goldCoins);
	}
	
	public void SustractGold(int _goldCoins)
	{
        // Gold never goes below zero, and the plugin receives only the gold actually taken.
        _goldCoins = Mathf.Min(_goldCoins, goldCurrency);
        //decrease gold
        this.goldCurrency -= _goldCoins;

        // Example: with 30 gold and a cost of 50, the cost becomes 30, gold drops to 0 and
        // SaveGoldValues gets -30.
        this.goldCurrency = Mathf.Clamp(goldCurrency, 0, int.MaxValue);
		
		SaveGoldValues(-_goldCoins);
	}

    public void AddGas(int _gas)
    {
        //increase Gas
        this.gasTank += _gas;
        // Gas above the cap is dropped: 36 plus 8 gives 40, not 44. The SIS fund gets the full +8
        // and is capped afterward in SaveGasValue.
        this.gasTank = Mathf.Clamp(gasTank, 0, MAXIMUM_GAS_TANK);
        isGasTankFull = gasTank == MAXIMUM_GAS_TANK;

        SaveGasValue(_gas);
    }

    public void SustractGas(int _gas)
    {
        // Only an empty tank blocks subtraction. A cost larger than the remaining gas still runs
        // and empties the tank; the plugin receives only the gas actually taken.
        if (this.gasTank > 0)
        {
            _gas = Mathf.Min(_gas, gasTank);
            //decrease Gas
            this.gasTank -= _gas;
            this.gasTank = Mathf.Clamp(gasTank, 0, MAXIMUM_GAS_TANK);
            isGasTankFull = gasTank == MAXIMUM_GAS_TANK;
            SaveGasValue(-_gas);
            // Spending gas restarts the recharge wait, because ReloadGasTank measures time from
            // gasSavedDate.
            SaveGasDate();

            Debug.Log("Substract Gas: " + gasTank + " gasSavedDate: " + gasSavedDate);
        }
    }

    public void AddVideos(int _num)
    {
        videos += _num;
        // Keeps videos within 0..5 however many are added.
        videos = Mathf.Clamp(videos, 0, InAppShop.MAXIMUM_VIDEOS);

        SaveVideosValue(_num);
    }

    public void SustractVideos(int _num)
    {
        // Only an empty count blocks the call. The count is clamped at 0, and the new saved date
        // restarts the refill wait.
        if (videos > 0)
        {
            videos -= _num;
            videos = Mathf.Clamp(videos, 0, InAppShop.MAXIMUM_VIDEOS);

            SaveVideosValue(-_num);
            SaveVideosDate();

            Debug.Log("Substract Videos: " + videos + " videosSavedDate: " + videosSavedDate);
        }
    }

    public void AddHealthPotion(int _health)
    {
        // No upper clamp applies here; the subtract methods clamp at 0, and each potion save
        // writes the absolute count.
        healthPotion += _health;

        SaveHealthValue();
    }

    public void SustractHealthPotion(int _health)
    {
        healthPotion -= _health;
        healthPotion = Mathf.Clamp(healthPotion, 0, int.MaxValue);

        SaveHealthValue();
    }

    public void AddStaminaPotion(int _stamina)
    {
        staminaPotion += _stamina;

        SaveStaminaValue();
    }

    public void SustractStaminaPotion(int _stamina)
    {
        staminaPotion -= _stamina;
        staminaPotion = Mathf.Clamp(staminaPotion, 0, int.MaxValue);

        SaveStaminaValue();
    }

    public void AddDeathPotion(int _death)
    {
        deathPotion += _death;

        SaveDeathValue();
    }

    public void SustractDeathPotion(int _death)
    {
        deathPotion -= _death;
        deathPotion = Mathf.Clamp(deathPotion, 0, int.MaxValue);

        SaveDeathValue();
    }

    public void ReloadGasTank()
    {
        // Refreshed from gasTank so the flag is correct even if gas changed elsewhere.
        isGasTankFull = gasTank == MAXIMUM_GAS_TANK;

        if (!isGasTankFull)
        {
            // Ejm: Fecha Actual - {cuando se jugo la última vez} = dateDiff
            dateCurrent = DateTime.Now;
            // A clock set backward gives a negative difference, so no units are added.
            dateDiff = dateCurrent - gasSavedDate;

            Debug.Log("ReloadGasTank: dateCurrent: " + dateCurrent + " dateLeftGame: " + gasSavedDate + " dateDiff: " + dateDiff);

            // 1441 / 5 = 288
            int minutesSinceLastTime = Mathf.FloorToInt((int)dateDiff.TotalMinutes);
            // Integer division happens before the conversion to float, so partial intervals are
            // dropped: 1441 minutes at 5 per unit gives 288 units.
            int reloadUnitsGasTank = Mathf.FloorToInt(minutesSinceLastTime / gasRechargeTime);

            // gasRechargeTime must be non-zero, because the division above throws
            // DivideByZeroException at 0.
            Debug.Log("ReloadGasTank: GasTank Provisioning, minutes since last time: " + minutesSinceLastTime + " Reload Units: " + reloadUnitsGasTank);

            if (reloadUnitsGasTank > 0)
            {
                // Each elapsed interval adds 8 gas, capped at 40 by AddGas. For example, 23
                // minutes at 5 per unit gives 4 units, or 32 gas. SaveGasDate then resets the
                // reference to now, so the 3 leftover minutes are not carried over.
                AddGas(reloadUnitsGasTank * 8);
                SaveGasDate();

                Debug.Log("ReloadGasTank: Updated. Current Gas: " + gasTank + " dateLeftGame: " + gasSavedDate);
                SaveToCloud();
            }
        }
    }

    public void ReloadVideosTank()
    {
        bool isVideosTankFull = videos == MAXIMUM_VIDEOS;

        if (!isVideosTankFull)
        {
            // Ejm: Fecha Actual - {cuando se jugo la última vez} = dateDiff
            dateCurrent = DateTime.Now;
            dateDiff = dateCurrent - videosSavedDate;

            Debug.Log("ReloadVideosTank: dateCurrent: " + dateCurrent + " dateLeftGame: " + videosSavedDate + " dateDiff: " + dateDiff);

            int minutesSinceLastTime = Mathf.FloorToInt((int)dateDiff.TotalMinutes);
            // The refill is all or nothing: 719 minutes since videosSavedDate gives 0, and 720 or
            // more gives a full 5, which AddVideos clamps in any case.
            int reloadUnitsVideosTank = (minutesSinceLastTime >= videosRechargeTime) ? MAXIMUM_VIDEOS : 0; 

            Debug.Log("ReloadVideosTank: videos provisioning, minutes since last time: " + minutesSinceLastTime + " Reload Units: " + reloadUnitsVideosTank);

            if (reloadUnitsVideosTank > 0)
            {
                AddVideos(reloadUnitsVideosTank);
                // Restarts the refill wait from now.
                SaveVideosDate();

                Debug.Log("ReloadVideosTank: Updated. Current Videos: " + videos + " dateLeftGame: " + videosSavedDate);
                SaveToCloud();
            }
        }
    }

    public int GetMinimumGasToPlay()
    {
        int minimumGas = 8; // Valor mínimo para combatir 
        // Switches on the 1-based enemy number from GameManager. Enemies 1–4 need 8 gas, 5–8 need
        // 9, 9–12 need 11 and 13–16 need 12, while any other number keeps 8. Example: index 9 is
        // enemy 10, which needs 11.
        switch (Singletone<GameManager>.instance._indexEnemySelected + 1)
        {
            case 1:
            case 2:
            case 3:
            case 4:
                break;
            case 5:
            case 6:
            case 7:
            case 8:
                minimumGas = 9;
                break;
            case 9:
            case 10:
            case 11:
            case 12:
                minimumGas = 11; 
                break;
            case 13:
            case 14: 
            case 15:
            case 16:
                minimumGas = 12;
                break;
            default:
                break;
        }

        // Keeps the result within 8..12.
        minimumGas = Mathf.Clamp(minimumGas, 8, 12);

        return minimumGas;
    }

    void Awake()
	{
        // Keeps the shop object alive across level loads so its inventory stays in memory.
        DontDestroyOnLoad(gameObject);
	}

	IEnumerator Start ()
    {
        // Delays one second before reading the SIS store.
        yield return new WaitForSeconds(1f);

        Debug.Log("JSON: " + SIS.DBManager.GetJSONString());

        if (deleteAllKeys)
        {
            ResetAll();
        }

        if (isUsingSIS)
        {
            // When the SIS store has no last-saved date, ResetAll writes the defaults before
            // anything is read.
            if (SIS.DBManager.GetPlayerData("dateLastSavedData").Value == string.Empty)
            {
                ResetAll();
            }
        }

        // Reading comes after any reset so memory holds the values just written.
        ReadInAppValues();
        ReadPurchasedProps();

        // Gas reloads first after 10 s, then every 10 + gasRechargeTime·60 seconds, which is 310 s
        // with 5 minutes. Videos reload first after 15 s, then every 15 + 720·60 = 43215 s.
        InvokeRepeating("ReloadGasTank", 10f, 10f + (gasRechargeTime * 60f));   // Recuperar de a pocos: 5
        InvokeRepeating("ReloadVideosTank", 15f, 15f + (videosRechargeTime * 60f));           // Recuperar todos: 720
	}

    private void ReadInAppValues()
    {
        DateTime defaultDate = DateTime.Now.AddYears(-100);

        if (isUsingSIS)
        {
            // FromBinary rebuilds each date from its ToBinary number. The stored value must be a
            // numeric string, or Convert.ToInt64 throws.
            long dateLastSavedDataLong = Convert.ToInt64(SIS.DBManager.GetPlayerData("dateLastSavedData").Value);
            dateLastSavedData = DateTime.FromBinary(dateLastSavedDataLong);
            Debug.Log("Last Saved date: " + dateLastSavedData);

            goldCurrency = SIS.DBManager.GetFunds("coins");
            goldAmountOffLine = SIS.DBManager.GetPlayerData("goldoffline").AsInt;
            gasTank = SIS.DBManager.GetFunds("gas");
            // The clamps keep stored counts within the allowed range.
            gasTank = Mathf.Clamp(gasTank, 0, MAXIMUM_GAS_TANK);
            videos = SIS.DBManager.GetFunds("videos");
            videos = Mathf.Clamp(videos, 0, MAXIMUM_VIDEOS);

            healthPotion = SIS.DBManager.GetPlayerData("health_potion").AsInt;
            staminaPotion = SIS.DBManager.GetPlayerData("stamina_potion").AsInt;
            deathPotion = SIS.DBManager.GetPlayerData("death_potion").AsInt;

            long gasSavedDateLong = Convert.ToInt64(SIS.DBManager.GetPlayerData("gasSavedDate").Value);
            gasSavedDate = DateTime.FromBinary(gasSavedDateLong);
            
            long videosSavedDateLong = Convert.ToInt64(SIS.DBManager.GetPlayerData("videosSavedDate").Value);
            videosSavedDate = DateTime.FromBinary(videosSavedDateLong);
            
            Debug.Log("GasTank Saved date: " + gasSavedDate);
        }
        else
        {
            // The PlayerPrefs defaults match ResetValuesToDefault: 5000 gold, full gas and videos,
            // no potions and a last-saved date a century back. The gas and video dates default to
            // now, so a first run refills nothing.
            long dateLastSavedDataLong = Convert.ToInt64(PlayerPrefs.GetString("dateLastSavedData", defaultDate.ToBinary().ToString()));
            dateLastSavedData = DateTime.FromBinary(dateLastSavedDataLong);

            goldCurrency = PlayerPrefs.GetInt("coins", 5000);
            goldAmountOffLine = PlayerPrefs.GetInt("goldoffline", 5000);
            gasTank = PlayerPrefs.GetInt("gas", InAppShop.MAXIMUM_GAS_TANK);
            gasTank = Mathf.Clamp(gasTank, 0, MAXIMUM_GAS_TANK);
            videos = PlayerPrefs.GetInt("videos", InAppShop.MAXIMUM_VIDEOS);
            videos = Mathf.Clamp(videos, 0, MAXIMUM_VIDEOS);

            healthPotion = PlayerPrefs.GetInt("health_potion", 0);
            staminaPotion = PlayerPrefs.GetInt("stamina_potion", 0);
            deathPotion = PlayerPrefs.GetInt("death_potion", 0);

            long gasSavedDateLong = Convert.ToInt64(PlayerPrefs.GetString("gasSavedDate", DateTime.Now.ToBinary().ToString()));
            gasSavedDate = DateTime.FromBinary(gasSavedDateLong);

            long videosSavedDateLong = Convert.ToInt64(PlayerPrefs.GetString("videosSavedDate", DateTime.Now.ToBinary().ToString()));
            videosSavedDate = DateTime.FromBinary(videosSavedDateLong);
        }

        isGasTankFull = gasTank == MAXIMUM_GAS_TANK;
    }

    private void ReadPurchasedProps()
    {
        // Leer el estado de las actualizaciones/mejoras del jugador almacenados anteriormente, incluyendo el estado del nuevo personaje (2do mecha) si es que lo compró
        for (int i = 0; i < Singletone<GameManager>.instance._numSkins; i++)
        {
            ReadPurchasedProperties(i);
        }
    }

   private void ReadPurchasedProperties(int index)
   {
        if (isUsingSIS)
        {
            // Keys end with the mecha index, for example purchasedForce3 for mecha 3.
            int fuerza = SIS.DBManager.GetPlayerData("purchasedForce" + index.ToString()).AsInt;
            this.purchasedList[index].purchasedForce = (Level)fuerza;

            int vida = SIS.DBManager.GetPlayerData("purchasedLife" + index.ToString()).AsInt;
            this.purchasedList[index].purchasedLife = (Level)vida;

            int velocidad = SIS.DBManager.GetPlayerData("purchasedSpeed" + index.ToString()).AsInt;
            this.purchasedList[index].purchasedSpeed = (Level)velocidad;

            int estamina = SIS.DBManager.GetPlayerData("purchasedStamina" + index.ToString()).AsInt;
            this.purchasedList[index].purchasedStamina = (Level)estamina;
        }
        else
        {
            // A missing key gives 0, which casts to Level.None.
            purchasedList[index].purchasedForce = (Level)PlayerPrefs.GetInt("purchasedForce" + index.ToString(), 0);
            purchasedList[index].purchasedLife = (Level)PlayerPrefs.GetInt("purchasedLife" + index.ToString(), 0);
            purchasedList[index].purchasedSpeed = (Level)PlayerPrefs.GetInt("purchasedSpeed" + index.ToString(), 0);
            purchasedList[index].purchasedStamina = (Level)PlayerPrefs.GetInt("purchasedStamina" + index.ToString(), 0);
        }
   }
   
   public void SaveDateLastData()
   {
       dateLastSavedData = DateTime.Now;  //Fecha y hora de la última vez que se jugo

       if (isUsingSIS)
       {
           // ToBinary keeps the DateTime kind, so FromBinary in ReadInAppValues restores the same
           // local time.
           SIS.DBManager.SetPlayerData("dateLastSavedData", new JSONData(dateLastSavedData.ToBinary().ToString()));
       }
       else
       {
           PlayerPrefs.SetString("dateLastSavedData", dateLastSavedData.ToBinary().ToString());
       }
   }

   public void SaveGasDate()
   {
       gasSavedDate = DateTime.Now;  //Fecha y hora de la última vez que se jugo
       if (isUsingSIS)
       {
           SIS.DBManager.SetPlayerData("gasSavedDate", new JSONData(gasSavedDate.ToBinary().ToString()));
       }
       else
       {
           PlayerPrefs.SetString("gasSavedDate", gasSavedDate.ToBinary().ToString());
       }

       // Every date save also refreshes dateLastSavedData.
       SaveDateLastData();
   }

   public void SaveVideosDate()
   {
       videosSavedDate = DateTime.Now;  //Fecha y hora de la última vez que se jugo

       if (isUsingSIS)
       {
           SIS.DBManager.SetPlayerData("videosSavedDate", new JSONData(videosSavedDate.ToBinary().ToString()));
       }
       else
       {
           PlayerPrefs.SetString("videosSavedDate", videosSavedDate.ToBinary().ToString());
       }

       SaveDateLastData();
   }

   public void SaveToCloud()
   {
   }

   public void SaveGoldOfflineValue()
   {
       if (isUsingSIS)
       {
           SIS.DBManager.SetPlayerData("goldoffline", new JSONData(goldAmountOffLine));
       }
       else
       {
           PlayerPrefs.SetInt("goldoffline", goldAmountOffLine);
       }
   }

   public void SaveGoldValues(int _goldCoins)
   {
       if (isUsingSIS)
       {
           // SIS stores the signed change through IncreaseFunds, while PlayerPrefs stores the
           // total from goldCurrency. So callers pass the change after updating the field.
           SIS.DBManager.IncreaseFunds("coins", _goldCoins);
       }
       else
       {
           PlayerPrefs.SetInt("coins", goldCurrency);
       }

       SaveDateLastData();
   }

   public void SaveGasValue(int _gasUnits)
   {
       if (isUsingSIS)
       {
           SIS.DBManager.IncreaseFunds("gas", _gasUnits);

           // The change is applied first, and the fund is then capped at 40 to match the clamped
           // field.
           if (SIS.DBManager.GetFunds("gas") > InAppShop.MAXIMUM_GAS_TANK)
           {
               SIS.DBManager.SetFunds("gas", InAppShop.MAXIMUM_GAS_TANK);
           }
       }
       else
       {
           PlayerPrefs.SetInt("gas", gasTank);
       }

       SaveDateLastData();
   }

   public void SaveVideosValue(int _num)
   {
       if (isUsingSIS)
       {
           SIS.DBManager.IncreaseFunds("videos", _num);

           // Capped the same way as gas, with a ceiling of 5.
           if (SIS.DBManager.GetFunds("videos") > InAppShop.MAXIMUM_VIDEOS)
           {
               SIS.DBManager.SetFunds("videos", InAppShop.MAXIMUM_VIDEOS);
           }
       }
       else
       {
           PlayerPrefs.SetInt("videos", videos);
       }

       SaveDateLastData();
   }

   public void SaveHealthValue()
   {
       if (isUsingSIS)
       {
           // Writes the absolute count, not a change.
           SIS.DBManager.SetPlayerData("health_potion", new JSONData(healthPotion));
       }
       else
       {
           PlayerPrefs.SetInt("health_potion", healthPotion);
       }

       SaveDateLastData();
   }

   public void SaveStaminaValue()
   {
       if (isUsingSIS)
       {
           SIS.DBManager.SetPlayerData("stamina_potion", new JSONData(staminaPotion));
       }
       else
       {
           PlayerPrefs.SetInt("stamina_potion", staminaPotion);
       }

       SaveDateLastData();
   }

   public void SaveDeathValue()
   {
       if (isUsingSIS)
       {
           SIS.DBManager.SetPlayerData("death_potion", new JSONData(deathPotion));
       }
       else
       {
           PlayerPrefs.SetInt("death_potion", deathPotion);
       }

       SaveDateLastData();
   }

    public void SavePurchasedProps()
    {
        for (int i = 0; i < Singletone<GameManager>.instance._numSkins; i++)
        {
            SavePurchasedProperties(i);
        }

        // SavePurchasedProperties does not stamp the date, so it is stamped once after the loop.
        SaveDateLastData();
    }

    private void SavePurchasedProperties(int index)
    {
        if (isUsingSIS)
        {
            // Writes the four levels as ints under keys suffixed with the mecha index, matching
            // ReadPurchasedProperties.
            SIS.DBManager.SetPlayerData("purchasedForce" + index.ToString(), new JSONData((int)purchasedList[index].purchasedForce));
            SIS.DBManager.SetPlayerData("purchasedLife" + index.ToString(), new JSONData((int)purchasedList[index].purchasedLife));
            SIS.DBManager.SetPlayerData("purchasedSpeed" + index.ToString(), new JSONData((int)purchasedList[index].purchasedSpeed));
            SIS.DBManager.SetPlayerData("purchasedStamina" + index.ToString(), new JSONData((int)purchasedList[index].purchasedStamina));
        }
        else
        {
            PlayerPrefs.SetInt("purchasedForce" + index.ToString(), (int)purchasedList[index].purchasedForce);
            PlayerPrefs.SetInt("purchasedLife" + index.ToString(), (int)purchasedList[index].purchasedLife);
            PlayerPrefs.SetInt("purchasedSpeed" + index.ToString(), (int)purchasedList[index].purchasedSpeed);
            PlayerPrefs.SetInt("purchasedStamina" + index.ToString(), (int)purchasedList[index].purchasedStamina);
        }
    }
}
