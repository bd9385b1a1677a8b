/*
 * Drives gameplay scenes through Program as a player would: each test boots to the main menu,
 * picks a scene and vehicle with clicks and prefs, then changes the spawned player or arena and
 * runs fixed 0.02 s frames before checking what the HUD, menus, time scale and audio show.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.Networking;
using Xunit;
using static MainMenuTests;

public class GameplayTests
{
    /// <summary>
    /// The prefabs were made before any scene loaded, so they belong to no scene and this finds
    /// only the spawned clone.
    /// </summary>
    static TCS_PlayerHandler Player => Object.FindObjectOfType<TCS_PlayerHandler>();
    static float Bar(string name) => Find(name).GetComponent<Slider>().value;

    /// <summary>
    /// Prefs are static and outlive each test, so DeleteAll gives every test the same start; the
    /// vehicle index is set just before StartScene, so it is the value TCS_GameplayHandler.Start
    /// reads in the new scene's first frame.
    /// </summary>
    static void Play(int vehicle, string scene)
    {
        PlayerPrefs.DeleteAll();
        Program.Boot();
        Program.Click("SelectScene " + scene);
        PlayerPrefs.SetInt("SelectedVehicleIndex", vehicle);
        Program.Click("StartScene");
    }

    [Fact]
    public void SelectedCarSpawnsAndTheHudFollowsIt()
    {
        Play(0, "Arena");
        Assert.Equal("Starter(Clone)", Player.name);
        Assert.Equal(Find("spawnPoint").transform.position, Player.transform.position);

        Player.totalEnergy = 75;
        Player.totalCoins = 12;
        Player.overSpeedCoins = 7;
        Player.GetComponent<RCC_CarControllerV3>().NoS = 40;
        // (100 / 3.6 + 1) m/s times 3.6 gives 103.6 km/h, just over the default threshold of 100.
        Player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, TCS_Properties.Instance.minimumSpeedForOverSpeed / 3.6f + 1);
        TCS_ArenaHandler.Instance.diedAICars = 1;
        // 0.06 / 0.02 gives three frames, enough for the player's speed and then the HUD to
        // update.
        Program.RunSeconds(0.06f);
        Assert.Equal((0.75f, 0.4f), (Bar("totalEnergyBar"), Bar("nosBar")));
        // One of the three AI cars of the single level that Program builds has died, hence 1/3.
        Assert.Equal(("12", "1/3", "7"), (Text("totalPointsLabel"), Text("enemiesLeftLabel"), Text("overSpeedBarText")));
        Animator overSpeedBar = Find("overSpeedBarAnimator").GetComponent<Animator>();
        Assert.True(overSpeedBar.GetBool("BarEnabled"));

        Player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Program.RunSeconds(0.06f);
        Assert.False(overSpeedBar.GetBool("BarEnabled"));
    }

    [Fact]
    public void HelicopterShowsTiltInfoAndHidesThePlatform()
    {
        Play(3, "FreeRoam");
        Assert.True(Shown("tiltInfo") && !Shown("platform02"));
        // The helicopter prefab has no RCC_CarControllerV3, so there is no boost to show.
        Assert.Equal(0, Bar("nosBar"));
    }

    [Fact]
    public void GameOverShowsWhenEnergyRunsOut()
    {
        Play(0, "FreeRoam");
        Assert.False(Shown("gameoverCanvas"));
        Player.totalEnergy = 0;
        // One frame is enough: TCS_GameplayHandler.Update sees zero energy and raises
        // OnPlayerDied.
        Program.RunSeconds(0.02f);
        Assert.True(Shown("gameoverCanvas"));
        Program.Click("HideMenu gameoverCanvas");
        Assert.False(Shown("gameoverCanvas"));
    }

    [Fact]
    public void MenusPauseAndResumeTime()
    {
        Play(0, "FreeRoam");
        TCS_Properties.Instance.timeScale = 0.5f;
        Player.totalEnergy = 50;
        Program.Click("ShowMenu WeaponMenu");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Bar("totalEnergyBar"));
        Program.Click("HideMenu WeaponMenu");
        // Resuming restores the timeScale set in TCS_Properties, not 1.
        Assert.Equal(0.5f, Time.timeScale);
        Assert.False(Shown("WeaponMenu"));

        Program.Click("OptionsMenu");
        Assert.True(Shown("optionsMenu") && AudioListener.pause);
        Assert.Equal(0, Time.timeScale);
        Program.Click("OptionsMenu");
        Assert.True(!Shown("optionsMenu") && !AudioListener.pause);
        Assert.Equal(0.5f, Time.timeScale);
    }

    [Fact]
    public void SoundStartsFromTheSavedStateAndFlips()
    {
        Play(0, "FreeRoam");
        Program.Click("EnableSound");
        // The reload makes the sound button start from the state that EnableSound saved.
        Program.Click("RestartScene");
        Assert.Equal((0f, "soundsOFFSprite"), (AudioListener.volume, Find("soundSprite").GetComponent<Image>().sprite.name));
        Program.Click("EnableSound");
        Assert.Equal((1f, "soundsONSprite"), (AudioListener.volume, Find("soundSprite").GetComponent<Image>().sprite.name));
    }

    [Fact]
    public void ResetCarReturnsThePlayerToTheSpawnPointAtRest()
    {
        Play(0, "FreeRoam");
        Rigidbody body = Player.GetComponent<Rigidbody>();
        Player.transform.position = new Vector3(40, 2, 9);
        body.velocity = body.angularVelocity = new Vector3(1, 2, 3);
        Program.Click("ResetCar");
        Assert.Equal(Find("spawnPoint").transform.position, Player.transform.position);
        Assert.Equal((Vector3.zero, Vector3.zero), (body.velocity, body.angularVelocity));
    }

    [Fact]
    public void RestartReloadsTheSceneOrGoesToMultiplayer()
    {
        Play(0, "Highway");
        TCS_PlayerHandler first = Player;
        Program.Click("OptionsMenu");
        Program.Click("RestartScene");
        Assert.Equal("Highway", SceneManager.GetActiveScene().name);
        Assert.True(Player && Player != first);
        // The restarted scene's TCS_GameplayHandler.Start sets Time.timeScale from a new
        // TCS_Properties, undoing the pause.
        Assert.Equal(1, Time.timeScale);

        PlayerPrefs.SetInt("EndGameToMultiplayer", 1);
        Program.Click("RestartScene");
        Assert.Equal("Arena_Multiplayer", SceneManager.GetActiveScene().name);
        Assert.Equal(0, PlayerPrefs.GetInt("EndGameToMultiplayer"));

        // Taken before the restart destroys the scene; the destroyed object's field stays
        // readable.
        NetworkGameHandler network = NetworkGameHandler.Instance;
        Program.Click("RestartScene");
        Assert.True(network.cleanedUp);
    }

    [Fact]
    public void MainMenuFromThePausedOptionsMenuLoadsTheMainMenu()
    {
        Play(0, "FreeRoam");
        Program.Click("OptionsMenu");
        Program.Click("MainMenu");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.False(AudioListener.pause);
    }
}
