/*
 * Runs the in-game HUD, the pause and options controls, sound muting, and leaving the scene.
 * OnEnable subscribes to the static spawn and death events of TCS_GameplayHandler. The spawn
 * handler stores the player and its car controller, and the LateDisplay coroutine polls them to
 * refresh the energy, NOS, coin, enemy and over-speed displays. Pausing sets Time.timeScale to 0,
 * and resuming restores the scale held in TCS_Properties rather than 1. Restart and main menu both
 * fade the screen out, clean up a networked arena, and then load a scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TCS_MenuHandlerGameplay : MonoBehaviour
{

    /// <summary>
    /// Filled lazily by Instance. Unity's overloaded == makes a destroyed object compare equal to
    /// null, so after that the getter searches the scene again.
    /// </summary>
    private static TCS_MenuHandlerGameplay _Instance;
    public static TCS_MenuHandlerGameplay Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<TCS_MenuHandlerGameplay>();
            }

            return TCS_MenuHandlerGameplay._Instance;
        }
    }

	/// <summary>
	/// Set only by the spawn event. playerCar is assigned only when the player has an
	/// RCC_CarControllerV3, and without one LateDisplay shows an empty NOS bar.
	/// </summary>
	internal TCS_PlayerHandler playerHandler;
	RCC_CarControllerV3 playerCar;

    public Slider totalEnergyBar;
    public Text totalPointsLabel;
    public Slider nosBar;
    public Text enemiesLeftLabel;
    public Animator overSpeedBarAnimator;
    public Text overSpeedBarText;

    public GameObject gameplayCanvas;
    public GameObject gameoverCanvas;
    public GameObject WeaponMenu;
    
	public GameObject optionsMenu;
    public Image soundSprite;
    public Sprite soundsONSprite;
    public Sprite soundsOFFSprite;
    public bool optionsMenuOn;
    public bool soundsOn;

    public GameObject tiltInfo;


    void Start()
    {

        // PlayerVolume 0 means sound on and 1 means muted, and a missing key is treated as on.
        // Start reads the key here but never writes it.
        if (!PlayerPrefs.HasKey("PlayerVolume"))
        {
            AudioListener.volume = 1;
            soundSprite.sprite = soundsONSprite;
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
		// AudioListener.pause is static, so a pause set by OptionsMenu in an earlier scene would
		// otherwise still apply here.
		AudioListener.pause = false;
		StartCoroutine ("LateDisplay");
    }

    void OnEnable()
    {

		// These are static events, so they are removed again in OnDisable and a disabled handler
		// is not called.
		TCS_GameplayHandler.OnPlayerSpawned += GameplayHandler_OnPlayerSpawned;
		TCS_GameplayHandler.OnPlayerDied += GameplayHandler_OnPlayerDied;
        
		// Stopping first means re-enabling the object does not stack a second copy of the polling
		// loop.
		StopAllCoroutines ();
		StartCoroutine ("LateDisplay");

    }


	void GameplayHandler_OnPlayerSpawned (TCS_PlayerHandler player)
	{
		playerHandler = player;

		if (player.GetComponent<RCC_CarControllerV3> ())
			playerCar = player.GetComponent<RCC_CarControllerV3> ();
		// A chopper player gets the tilt hint, and the object named platform02 is hidden if it is
		// active. GameObject.Find only sees active objects.
		if (player.GetComponent<ChopperController> ()) {
			if (tiltInfo)
				tiltInfo.SetActive (true);
			if (GameObject.Find ("platform02"))
				GameObject.Find ("platform02").SetActive (false);
		}
           
        
	}

	void GameplayHandler_OnPlayerDied ()
	{
		Debug.Log ("MenuHandler Setting Gameover pop up to true !!");
		gameoverCanvas.SetActive(true);

	}

    /// <summary>
    /// ShowMenu and HideMenu form a pair. HideMenu restores the configured time scale, which may
    /// not be 1.
    /// </summary>
    public void ShowMenu(GameObject menu)
    {

        menu.SetActive(true);
        Time.timeScale = 0;

    }

    public void HideMenu(GameObject menu)
    {

        menu.SetActive(false);
        Time.timeScale = TCS_Properties.Instance.timeScale;

    }

    /// <summary>
    /// Polls every 0.04 s, about 25 times a second. WaitForSeconds uses scaled time, so while
    /// Time.timeScale is 0 the HUD stops updating.
    /// </summary>
    IEnumerator LateDisplay()
    {
        while (true)
        {
			yield return new WaitForSeconds (0.04f);

			if (playerHandler) {
				totalEnergyBar.value = playerHandler.totalEnergy / 100;

				if (playerCar)
					nosBar.value = playerCar.NoS / 100;
				else
					nosBar.value = 0;

				totalPointsLabel.text = playerHandler.totalCoins.ToString ();

				// Shows destroyed AI cars over the number set up for the current level, e.g.
				// "3/8".
				if (TCS_ArenaHandler.Instance)
					enemiesLeftLabel.text = TCS_ArenaHandler.Instance.diedAICars + "/" + TCS_ArenaHandler.Instance.Levels [TCS_GameplayHandler.Instance.CurrentLevel].AiCars.Length;

				// The bar shows while speed is at or above the threshold. It is switched off only
				// on an active animator, because SetBool needs an active Animator.
				if (playerHandler.speed >= TCS_Properties.Instance.minimumSpeedForOverSpeed) {
					overSpeedBarAnimator.SetBool ("BarEnabled", true);
					overSpeedBarText.text = playerHandler.overSpeedCoins.ToString ();
				} else if (overSpeedBarAnimator.isActiveAndEnabled)
					overSpeedBarAnimator.SetBool ("BarEnabled", false);
			}
        }
    }

    /// <summary>
    /// Always hides optionsMenu first. Passing null only hides it.
    /// </summary>
    public void EnableMenu(GameObject activeMenu)
    {
        if (activeMenu == null)
        {
            optionsMenu.SetActive(false);
        }
        else
        {
            optionsMenu.SetActive(false);
            activeMenu.SetActive(true);
        }
    }

    /// <summary>
    /// Toggles the options menu, pausing game time and audio together, and restores both on the
    /// second call.
    /// </summary>
    public void OptionsMenu()
    {
        if (!optionsMenuOn)
        {
            EnableMenu(optionsMenu);
            Time.timeScale = 0;
            optionsMenuOn = true;
            AudioListener.pause = true;
        }
        else
        {
            EnableMenu(null);
            Time.timeScale = TCS_Properties.Instance.timeScale;
            optionsMenu.SetActive(false);
            optionsMenuOn = false;
            AudioListener.pause = false;
        }
    }

    /// <summary>
    /// Flips the stored flag. A missing key reads as 0, so the first press mutes and writes 1.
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


    /// <summary>
    /// Moves the first TCS_PlayerHandler found to the spawn point and clears its motion. The player
    /// needs a Rigidbody.
    /// </summary>
    public void ResetCar()
    {
        FindObjectOfType<TCS_PlayerHandler>().transform.position = TCS_GameplayHandler.Instance.spawnPoint.transform.position;
        FindObjectOfType<TCS_PlayerHandler>().transform.rotation = TCS_GameplayHandler.Instance.spawnPoint.transform.rotation;
        FindObjectOfType<TCS_PlayerHandler>().GetComponent<Rigidbody>().velocity = Vector3.zero;
        FindObjectOfType<TCS_PlayerHandler>().GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
    }
		

    public void RestartScene()
    {

		Debug.Log ("Restarting Scene !");
        StartCoroutine(RestartScene_IE());

    }

    public void MainMenu(bool ShowAds = true)
    {
		Debug.Log ("MenuHandler: MainMenu !!");
        StartCoroutine(MainMenu_IE(ShowAds));
    }

    /// <summary>
    /// Waits on yield return null, which still runs each frame when timeScale is 0, so this also
    /// works from a paused menu.
    /// </summary>
    IEnumerator RestartScene_IE()
    {
        ScreenFader Sf = FindObjectOfType<ScreenFader>();
        Sf.StartFadeIn();

        while (!Sf.FadingInDone)
        {
            yield return null;
        }

		if (TCS_ArenaHandler.Instance != null && TCS_ArenaHandler.Instance.IsNetwork) {
			WelbeVel.Networking.NetworkGameHandler.Instance.CleanUp ();
		}
        Sf.ShowAdvertisement();
		// A flag of 1 sends the game to Arena_Multiplayer once and resets the flag, so the next
		// restart reloads the current scene by build index.
		if (PlayerPrefs.GetInt ("EndGameToMultiplayer") == 1) {
			PlayerPrefs.SetInt ("EndGameToMultiplayer", 0);
			SceneManager.LoadScene ("Arena_Multiplayer");
		} else {
			SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
		}
    }

    IEnumerator MainMenu_IE(bool ShowAds)
    {
        ScreenFader Sf = FindObjectOfType<ScreenFader>();
        Sf.StartFadeIn();

        while (!Sf.FadingInDone)
        {
            yield return null;
        }

		if (TCS_ArenaHandler.Instance != null && TCS_ArenaHandler.Instance.IsNetwork) {
			WelbeVel.Networking.NetworkGameHandler.Instance.CleanUp ();
		}
        // Clears the global audio pause before leaving, since the options menu may have set it.
        AudioListener.pause = false;
		if(ShowAds)
        Sf.ShowAdvertisement();
        SceneManager.LoadScene(1);
    }

    void OnDisable()
    {

		TCS_GameplayHandler.OnPlayerSpawned -= GameplayHandler_OnPlayerSpawned;
		TCS_GameplayHandler.OnPlayerDied -= GameplayHandler_OnPlayerDied;
    }
}
