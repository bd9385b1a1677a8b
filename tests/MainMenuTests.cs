/*
 * xUnit tests that drive the main menu by name. Before each test the constructor wipes PlayerPrefs
 * and boots the program again. Each test then clicks named actions through Program and checks
 * object text, active state, saved PlayerPrefs, audio volume, quality level or the active scene.
 * The tests share Unity's global state, so the assembly attribute runs them one at a time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MainMenuTests
{
    public static GameObject Find(string name) => Program.Find(name);
    /// <summary>
    /// Expects the named object to carry a UI Text component.
    /// </summary>
    public static string Text(string name) => Find(name).GetComponent<Text>().text;
    /// <summary>
    /// Uses activeSelf, so an object counts as shown even when a parent is inactive.
    /// </summary>
    public static bool Shown(string name) => Find(name).activeSelf;

    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one. Prefs are
    /// cleared before Boot so that startup reads no saved coins, volume or vehicle.
    /// </summary>
    public MainMenuTests()
    {
        PlayerPrefs.DeleteAll();
        Program.Boot();
    }

    [Fact]
    public void StartShowsSavedCoinsSoundAndHiddenShowroomCopies()
    {
        Assert.Equal("0", Text("coinsText"));
        // Four cloned showroom vehicles exist at the root, all inactive until the showroom opens.
        Assert.Equal(4, SceneManager.GetActiveScene().GetRootGameObjects().Count(g => g.name.EndsWith("(Clone)") && !g.activeSelf));

        PlayerPrefs.SetInt("PlayerVolume", 1);
        SceneManager.LoadScene(1);
        TCS_Properties.Instance._1MMoneyForTesting = true;
        // Lets the loaded scene run for a moment before its coin text and sound state are checked.
        Program.RunSeconds(0.1f);
        Assert.Equal("100000", Text("coinsText"));
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("soundsOFFSprite", Find("soundSprite").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void EnableMenuShowsOneMenuAndTheOthersShowAndHideTheirs()
    {
        string[] menus = { "entranceMenu", "graphicsMenu", "gameTypeMenu", "selectVehicleMenu", "freeRideStagesMenu", "parkingStagesMenu", "getCoinsMenu", "loadingMenu", "ArenaLevelsMenu" };
        Program.Click("EnableMenu getCoinsMenu");
        Assert.Equal(new[] { "getCoinsMenu" }, menus.Where(Shown));

        Program.Click("DisableMenu getCoinsMenu");
        Program.Click("EnableSingleMenu loadingMenu");
        Program.Click("DisableBackground");
        Assert.Equal(new[] { "loadingMenu" }, menus.Where(Shown));
        Assert.False(Shown("backgroundMenu"));
        Program.Click("EnableBackground");
        Assert.True(Shown("backgroundMenu"));
    }

    [Fact]
    public void GraphicsMenuTogglesAndSetsQualityLevels()
    {
        Program.Click("GraphicsMenu");
        Assert.True(Shown("graphicsMenu"));
        Program.Click("GraphicsMenu");
        Assert.False(Shown("graphicsMenu"));

        // Pairs each button with the quality index it should set.
        foreach (var (button, level) in new[] { ("HighGraphics", 2), ("MedGraphics", 1), ("LowGraphics", 0) })
        {
            Program.Click(button);
            Assert.Equal(level, QualitySettings.GetQualityLevel());
        }
    }

    [Fact]
    public void EnableSoundFlipsVolumeAndSprite()
    {
        Program.Click("EnableSound");
        Assert.Equal((1, 0f, "soundsOFFSprite"), (PlayerPrefs.GetInt("PlayerVolume"), AudioListener.volume, Find("soundSprite").GetComponent<Image>().sprite.name));
        Program.Click("EnableSound");
        Assert.Equal((0, 1f, "soundsONSprite"), (PlayerPrefs.GetInt("PlayerVolume"), AudioListener.volume, Find("soundSprite").GetComponent<Image>().sprite.name));
    }

    [Fact]
    public void ShowroomStepsThroughCarsWithTheButtonsOfEachCase()
    {
        PlayerPrefs.SetInt("SelectedVehicleIndex", 3);
        // Boots again so startup reads index 3, and the showroom opens on the Helicopter.
        Program.Boot();
        Program.Click("ShowroomMenu");
        Assert.True(Shown("showroom") && Shown("showroomCamera") && Shown("Helicopter(Clone)"));
        Assert.True(Shown("selectButton"));

        // The cars cycle Helicopter, Starter, an unowned car priced 5000, then BumperCar_12 behind
        // iapMenu. One more step returns to the Helicopter.
        Program.Click("positiveCarIndex");
        Assert.True(Shown("Starter(Clone)") && !Shown("Helicopter(Clone)"));
        Program.Click("positiveCarIndex");
        Assert.True(Shown("buyThisVehicle") && !Shown("selectButton"));
        Assert.Equal("5000", Text("priceText"));
        Program.Click("positiveCarIndex");
        Assert.True(Shown("BumperCar_12(Clone)") && Shown("iapMenu") && !Shown("selectButton") && !Shown("buyThisVehicle"));

        // In modes 1 and 2 the Helicopter can't be selected. Stepping back each round leaves
        // BumperCar_12 showing for the next mode.
        foreach (int mode in new[] { 1, 2 })
        {
            Program.Click("SelectMode " + mode);
            Program.Click("positiveCarIndex");
            Assert.True(Shown("Helicopter(Clone)") && Shown("cantSelectThisVehicle") && !Shown("selectButton"));
            Program.Click("negativeCarIndex");
        }
    }

    [Fact]
    public void OrbitCameraCirclesItsTargetWithoutInput()
    {
        Program.Click("ShowroomMenu");
        Transform camera = Find("showroomCamera").transform;
        float yaw = camera.eulerAngles.y;
        Program.RunSeconds(0.5f);
        // The camera stays 10 units from the origin to 3 decimal places while its yaw changes.
        Assert.Equal(10, camera.position.magnitude, 3);
        Assert.NotEqual(yaw, camera.eulerAngles.y, 1);
    }

    [Fact]
    public void ChoicesAreSavedAndStartSceneLoadsTheChosenScene()
    {
        // One step back from the first car wraps to index 3, which SelectCar then saves.
        Program.Click("negativeCarIndex");
        Program.Click("SelectCar");
        Program.Click("SelectMode 1");
        Program.Click("SelectScene Highway");
        Assert.Equal((3, 1), (PlayerPrefs.GetInt("SelectedVehicleIndex"), PlayerPrefs.GetInt("ModeIndex")));

        Program.Click("StartScene");
        Assert.Equal("Highway", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BuyVehicleTakesThePriceOrShowsTheShortfall()
    {
        PlayerPrefs.SetInt("PlayerCoins", 3200);
        Program.Click("ShowroomMenu");
        Program.Click("positiveCarIndex");
        Program.Click("BuyVehicle");
        // 3200 coins against a price of 5000 leaves a shortfall of 5000 − 3200 = 1800, and no
        // coins are taken.
        Assert.Equal("You have to earn 1800 to buy this vehicle.", Text("errorText"));
        Assert.True(Shown("errorPanel") && Shown("buyThisVehicle"));
        Assert.Equal("3200", Text("coinsText"));

        PlayerPrefs.SetInt("PlayerCoins", 6000);
        Program.Click("BuyVehicle");
        Assert.True(PlayerPrefs.HasKey("OwnedCarIndex1") && Shown("selectButton"));
        // 6000 − 5000 leaves 1000.
        Assert.Equal("1000", Text("coinsText"));
    }

    [Fact]
    public void RewardedVideosGrantCoinsAndTheCarOnShow()
    {
        Program.Click("GetFreeCoinsRewVid");
        // Starting from 0 coins, one rewarded video shows 1500.
        Assert.Equal("1500", Text("coinsText"));

        Program.Click("ShowroomMenu");
        Program.Click("positiveCarIndex");
        Program.Click("BuyVehicleWithVideo");
        Assert.True(PlayerPrefs.HasKey("OwnedCarIndex1") && Shown("selectButton"));
    }

    [Fact]
    public void ExitEndsTheProgram()
    {
        // Commands are read line by line and stop at Exit, so EnableSound never runs and
        // PlayerVolume stays 0.
        Program.Run(new StringReader("Exit\nEnableSound"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerVolume"));
    }
}
