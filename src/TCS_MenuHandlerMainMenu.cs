/*
 * Runs the main menu: coins, sound, graphics quality, the chosen mode and scene, and a vehicle
 * showroom, all stored in PlayerPrefs. Start creates one inactive copy of each player vehicle
 * prefab at spawnTransform. SpawnCar then shows the copy at vehicleIndex and sets the select, buy,
 * locked and IAP controls for it. SelectScene and SelectMode only save choices, and StartScene
 * loads the saved scene name. Update copies the coin count into its label every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;




public class TCS_MenuHandlerMainMenu : MonoBehaviour
{

    
    private static TCS_MenuHandlerMainMenu _Instance;
    public static TCS_MenuHandlerMainMenu Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<TCS_MenuHandlerMainMenu>();
            }

            return TCS_MenuHandlerMainMenu._Instance;
        }
    }



    /// <summary>
    /// Reads PlayerPrefs on every access, so coin changes written anywhere show up at once. A
    /// missing key reads as 0.
    /// </summary>
    public int playerCoins
    {
        get
        {
            return PlayerPrefs.GetInt("PlayerCoins");
        }
    }

    public enum GameType
    {
        freeRoamMode,
        highwayMode,
        arenaMode
    }

    /// <summary>
    /// Starts as freeRoamMode until SelectMode runs. It is not saved, and only SpawnCar's mode
    /// checks use it.
    /// </summary>
    GameType _gameType;

    [Header("UI Texts")]
    public Text coinsText;
    public Text priceText;

    [Header("UI Menus")]
    public GameObject backgroundMenu;
    public GameObject entranceMenu;
    public GameObject graphicsMenu;
    public GameObject gameTypeMenu;
    public GameObject selectVehicleMenu;
    public GameObject showroom;
    public GameObject freeRideStagesMenu;
    public GameObject parkingStagesMenu;
    public GameObject getCoinsMenu;
    public GameObject loadingMenu;
    public GameObject ArenaLevelsMenu;
    public GameObject iapMenu;

    [Header("UI Buttons")]
    public GameObject selectButton;
    public GameObject cantSelectThisVehicle;
    public GameObject buyThisVehicle;

    [Header("UI Bools")]
    public bool optionsMenuOn;
    public bool graphicsMenuOn;
    public bool showroomMenuOn;
    public bool soundsOn;

    [Header("UI Sprites")]
    public Image soundSprite;
    public Sprite soundsONSprite;
    public Sprite soundsOFFSprite;




    public GameObject showroomCamera;
    internal int vehicleIndex;


    List<GameObject> spawnedPlayerVehicles = new List<GameObject>();
    public Transform spawnTransform;



    void Start()
    {

        // Time.timeScale survives scene loads, so this resets a 0 left behind by a paused gameplay
        // scene.
        Time.timeScale = TCS_Properties.Instance.timeScale;
        Application.targetFrameRate = 50;

        // A missing key gives 0. The value must stay below the vehicle count, or SpawnCar indexes
        // out of range.
        vehicleIndex = PlayerPrefs.GetInt("SelectedVehicleIndex");

        // The testing flag overwrites the saved coins with 100000 on every start.
        if (TCS_Properties.Instance._1MMoneyForTesting) {
            PlayerPrefs.SetInt("PlayerCoins", 100000);
        }

        if (!PlayerPrefs.HasKey("PlayerCoins"))
        {
            PlayerPrefs.SetInt("PlayerCoins", 0);
        }

        // A missing key is saved as 0, meaning sound on, but the volume and sprite are left as
        // they are.
        if (!PlayerPrefs.HasKey("PlayerVolume"))
        {
            PlayerPrefs.SetInt("PlayerVolume", 0);
            soundsOn = true;
        }
        else
        {
            if (PlayerPrefs.GetInt("PlayerVolume") == 0)
            {
                AudioListener.volume = 1;
                soundSprite.sprite = soundsONSprite;
                soundsOn = true;
            }
            else
            {
                AudioListener.volume = 0;
                soundSprite.sprite = soundsOFFSprite;
                soundsOn = false;
            }
        }


        // Copies are made in the same order as the vehicles array, so an index into
        // spawnedPlayerVehicles matches the vehicle data at that index.
        for (int a = 0; a < TCS_PlayerVehicles.Instance.vehicles.Length; a++)
        {
            GameObject spawnedVehicle = Instantiate(TCS_PlayerVehicles.Instance.vehicles[a].vehicle.gameObject, spawnTransform.position, spawnTransform.rotation);

        	// DontRequireReceiver keeps a vehicle that has no DisableController method from
        	// raising an error.
        	spawnedVehicle.SendMessage("DisableController",SendMessageOptions.DontRequireReceiver);
            spawnedVehicle.SetActive(false);
            spawnedPlayerVehicles.Add(spawnedVehicle);





        }



    }



    void Update()
    {
        DisplayingUI();

    }

    /// <summary>
    /// Hides the nine listed menus and then shows the one passed in. backgroundMenu, showroom and
    /// iapMenu are not touched.
    /// </summary>
    public void EnableMenu(GameObject activeMenu)
    {

        entranceMenu.SetActive(false);
        graphicsMenu.SetActive(false);
        gameTypeMenu.SetActive(false);
        selectVehicleMenu.SetActive(false);
        freeRideStagesMenu.SetActive(false);
        parkingStagesMenu.SetActive(false);
        getCoinsMenu.SetActive(false);
        loadingMenu.SetActive(false);
        ArenaLevelsMenu.SetActive(false);
        activeMenu.SetActive(true);
    }

    public void DisableMenu(GameObject activeMenu)
    {
        activeMenu.SetActive(false);
    }



    public void EnableSingleMenu(GameObject activeMenu)
    {
        activeMenu.SetActive(true);
    }

    /// <summary>
    /// Opening the graphics menu also clears optionsMenuOn. Closing it leaves optionsMenuOn as it
    /// is.
    /// </summary>
    public void GraphicsMenu()
    {
        if (!graphicsMenuOn)
        {
            graphicsMenu.SetActive(true);
            graphicsMenuOn = true;
            optionsMenuOn = false;
        }
        else
            
        {
            graphicsMenu.SetActive(false);
            graphicsMenuOn = false;
        }
    }

    /// <summary>
    /// Uses the same flag as gameplay: 0 means on and 1 means muted, and a missing key reads as 0,
    /// so the first press mutes.
    /// </summary>
    public void EnableSound()
    {
        if (PlayerPrefs.GetInt("PlayerVolume") == 0)
        {
            PlayerPrefs.SetInt("PlayerVolume", 1);
            AudioListener.volume = 0;
            soundSprite.sprite = soundsOFFSprite;
            soundsOn = false;
        }
        else
        {
            PlayerPrefs.SetInt("PlayerVolume", 0);
            AudioListener.volume = 1;
            soundSprite.sprite = soundsONSprite;
            soundsOn = true;
        }
    }




    public void EnableBackground()
    {
        backgroundMenu.SetActive(true);
    }

    public void DisableBackground()
    {
        backgroundMenu.SetActive(false);
    }

    /// <summary>
    /// The second call only clears the flag. The showroom and its camera stay active.
    /// </summary>
    public void ShowroomMenu()
    {
        if (!showroomMenuOn)
        {
            showroom.SetActive(true);
            showroomMenuOn = true;
            showroomCamera.SetActive(true);
            SpawnCar();
        }
        else
        {
            showroomMenuOn = false;
        }
    }

    public void SelectCar()
    {
        PlayerPrefs.SetInt("SelectedVehicleIndex", vehicleIndex);
    }

    public void SelectScene(string selectedSceneName)
    {
        PlayerPrefs.SetString("SceneIndex", selectedSceneName);
    }


    /// <summary>
    /// An index outside 0–2 is still saved, but _gameType keeps its previous value.
    /// </summary>
    public void SelectMode(int selectedModeIndex)
    {
        PlayerPrefs.SetInt("ModeIndex", selectedModeIndex);

        switch (selectedModeIndex)
        {
            case 0:
                _gameType = GameType.freeRoamMode;
                break;

            case 1:
                _gameType = GameType.highwayMode;
                break;

            case 2:
                _gameType = GameType.arenaMode;
                break;
        }
    }

    /// <summary>
    /// Clearing EndGameToMultiplayer makes a later gameplay restart reload that scene instead of
    /// the multiplayer arena.
    /// </summary>
    public void StartScene()
    {
        string selectedMap = PlayerPrefs.GetString("SceneIndex");
		PlayerPrefs.SetInt ("EndGameToMultiplayer", 0);
        SceneManager.LoadScene(selectedMap);
    }



    public void DisplayingUI()
    {
        // Writes the label only when the text differs, so unchanged frames do not rebuild the
        // Text.
        if (coinsText.text != playerCoins.ToString())
        {
            coinsText.text = playerCoins.ToString();
        }


    }


    /// <summary>
    /// The indices 0–2 select entries from the project's quality settings list.
    /// </summary>
    public void LowGraphics()
    {
        QualitySettings.SetQualityLevel(0);
    }
    public void MedGraphics()
    {
        QualitySettings.SetQualityLevel(1);
    }
    public void HighGraphics()
    {
        QualitySettings.SetQualityLevel(2);
    }


    /// <summary>
    /// A successful reward adds 1500 coins. A failed one changes nothing.
    /// </summary>
    public void EarnVirtualItem(bool successful)
    {

        if (successful)
        {
            PlayerPrefs.SetInt("PlayerCoins", playerCoins + 1500);
        }
        else
        {
        }
    }

    /// <summary>
    /// Shows only the current copy, then sets the buttons to their default state of select visible
    /// before applying the checks. The three IAP cars are matched by instance name, the prefab name
    /// plus "(Clone)": if bought, select stays; if not, the IAP menu replaces select. Any other
    /// vehicle counts as owned if its OwnedCarIndex key exists, whatever its value, or if it is
    /// unlocked. An owned car barred from the current mode shows cantSelect, e.g. arena mode with
    /// selectableForArena false. A car that is not owned shows buy and its price.
    /// </summary>
    public void SpawnCar()
    {
        for (int a = 0; a < spawnedPlayerVehicles.Count; a++)
        {
            spawnedPlayerVehicles[a].SetActive(false);
        }

        spawnedPlayerVehicles[vehicleIndex].SetActive(true);
        buyThisVehicle.SetActive(false);
        selectButton.SetActive(true);
        cantSelectThisVehicle.SetActive(false);
        iapMenu.SetActive(false);

        if (PlayerPrefs.GetInt("IAP_Bought_car1") == 1 && spawnedPlayerVehicles[vehicleIndex].gameObject.name.Equals("BumperCar_12(Clone)"))
        {
            print("1");
            buyThisVehicle.SetActive(false);
        }
        else if (spawnedPlayerVehicles[vehicleIndex].gameObject.name.Equals("BumperCar_12(Clone)"))
        {
            iapMenu.SetActive(true);
            buyThisVehicle.SetActive(false);
            selectButton.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("IAP_Bought_car2") == 1 && spawnedPlayerVehicles[vehicleIndex].gameObject.name.Equals("BumperCar_11(Clone)"))
        {
            print("2");
            buyThisVehicle.SetActive(false);
        }
        else if (spawnedPlayerVehicles[vehicleIndex].gameObject.name.Equals("BumperCar_11(Clone)"))
        {
            iapMenu.SetActive(true);
            buyThisVehicle.SetActive(false);
            selectButton.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("IAP_Bought_car3") == 1 && spawnedPlayerVehicles[vehicleIndex].gameObject.name.Equals("BumperCar_13(Clone)"))
        {
            print("3");
            buyThisVehicle.SetActive(false);
        }
        else if (spawnedPlayerVehicles[vehicleIndex].gameObject.name.Equals("BumperCar_13(Clone)"))
        {
            iapMenu.SetActive(true);
            buyThisVehicle.SetActive(false);
            selectButton.SetActive(false);
        }
        else
        {


            if (PlayerPrefs.HasKey("OwnedCarIndex" + vehicleIndex.ToString()) || TCS_PlayerVehicles.Instance.vehicles[vehicleIndex].unlocked)
            {

                if (_gameType == GameType.arenaMode && !TCS_PlayerVehicles.Instance.vehicles[vehicleIndex].selectableForArena)
                {
                    cantSelectThisVehicle.SetActive(true);
                    selectButton.SetActive(false);
                }
                if (_gameType == GameType.highwayMode && !TCS_PlayerVehicles.Instance.vehicles[vehicleIndex].selectableForHighway)
                {
                    cantSelectThisVehicle.SetActive(true);
                    selectButton.SetActive(false);
                }

                buyThisVehicle.SetActive(false);
            }
            else
            {
                buyThisVehicle.SetActive(true);
                selectButton.SetActive(false);
                cantSelectThisVehicle.SetActive(false);

                priceText.text = TCS_PlayerVehicles.Instance.vehicles[vehicleIndex].price.ToString();
            }
        }
    }

    /// <summary>
    /// Wraps around: with 5 vehicles, index 4 goes to 0, and in negativeCarIndex index 0 goes to 4.
    /// </summary>
    public void positiveCarIndex()
    {
        if (vehicleIndex < spawnedPlayerVehicles.Count - 1)
        {
            vehicleIndex++;
            SpawnCar();
        }
        else
        {
            vehicleIndex = 0;
            SpawnCar();
        }
    }

    public void negativeCarIndex()
    {
        if (vehicleIndex > 0)
        {
            vehicleIndex--;
            SpawnCar();
        }
        else
        {
            vehicleIndex = spawnedPlayerVehicles.Count - 1;
            SpawnCar();
        }
    }

    /// <summary>
    /// Stores 2 in RewardVideoReward before showing the ad, while BuyVehicleWithVideo stores 1.
    /// </summary>
    public void GetFreeCoinsRewVid()
    {
        PlayerPrefs.SetInt("RewardVideoReward", 2);
        VideoAdHandler.instance.ShowAdvertisement();
    }

    public void BuyVehicleWithVideo()
    {
        PlayerPrefs.SetInt("RewardVideoReward", 1);
        VideoAdHandler.instance.ShowAdvertisement();
        Debug.Log("UNLOCK CAR VID");
    }

    /// <summary>
    /// Marks the current vehicle as owned without charging coins, then refreshes the showroom.
    /// </summary>
    public void UnlockVehicleNow()
    {
        PlayerPrefs.SetInt("OwnedCarIndex" + vehicleIndex.ToString(), 1);
        SpawnCar();
    }
    /// <summary>
    /// Coins are compared with the price, and the price is cast to int when deducted. The shortfall
    /// message shows price minus coins, e.g. 3000 − 1200 = 1800.
    /// </summary>
    public void BuyVehicle()
    {
        if (playerCoins >= TCS_PlayerVehicles.Instance.vehicles[vehicleIndex].price)
        {
            PlayerPrefs.SetInt("OwnedCarIndex" + vehicleIndex.ToString(), 1);
            PlayerPrefs.SetInt("PlayerCoins", playerCoins - (int)TCS_PlayerVehicles.Instance.vehicles[vehicleIndex].price);
            SpawnCar();
        }
        else
        {
            TCS_Error.Instance.ShowError("You have to earn " + (TCS_PlayerVehicles.Instance.vehicles[vehicleIndex].price - playerCoins) + " to buy this vehicle.", TCS_Error.ErrorType.NotEnoughCoins);
        }
    }

    public void Exit()
    {
        Application.Quit();
    }

	public void SendClickEvent_Multiplayer()
	{
	}
}
