// The engine player's part: makes the vehicle prefabs and each scene's objects as the scene files
// would, runs frames, and takes each line of input as a button click on the scene's menu handler.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.Networking;

public static class Program
{
    static readonly TCS_PlayerVehicles.PlayerVehicle[] vehicles;
    static bool quit;

    /// <summary>
    /// Makes the prefabs before any scene loads and lists the build's scenes.
    /// </summary>
    static Program()
    {
        vehicles = new[]
        {
            Vehicle("Starter", 0, true, true, true, false),
            Vehicle("Roadster", 5000, false, false, true, false),
            Vehicle("BumperCar_12", 0, false, true, false, false),
            Vehicle("Helicopter", 0, true, false, false, true),
        };
        SceneManager.scenesInBuild = new[] { "Splash", "MainMenu", "FreeRoam", "Highway", "Arena", "Arena_Multiplayer" };
        SceneManager.sceneLoaded += Build;
        Application.quitting += () => quit = true;
    }

    public static void Main()
    {
        Boot();
        Run(Console.In);
    }

    /// <summary>
    /// Loads the main menu, as the player does after the splash, and runs its first second.
    /// </summary>
    public static void Boot()
    {
        quit = false;
        SceneManager.LoadScene(1);
        RunSeconds(1);
    }

    public static void Run(TextReader input)
    {
        Show();
        string line;
        while (!quit && (line = input.ReadLine()) != null)
        {
            Click(line);
            Show();
        }
    }

    static TCS_PlayerVehicles.PlayerVehicle Vehicle(string name, float price, bool unlocked, bool arena, bool highway, bool chopper)
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<Rigidbody>();
        if (chopper)
            prefab.AddComponent<ChopperController>();
        else
            prefab.AddComponent<RCC_CarControllerV3>();
        return new TCS_PlayerVehicles.PlayerVehicle { vehicle = prefab.AddComponent<TCS_PlayerHandler>(), price = price, unlocked = unlocked, selectableForArena = arena, selectableForHighway = highway };
    }

    static void Build(Scene scene)
    {
        if (scene.buildIndex == 0)
            return;
        Add<TCS_Properties>();
        Add<TCS_PlayerVehicles>().vehicles = vehicles;
        if (scene.buildIndex == 1)
        {
            Wire(Add<TCS_Error>(), "errorPanel");
            Add<VideoAdHandler>();
            TCS_MenuHandlerMainMenu menu = Wire(Add<TCS_MenuHandlerMainMenu>(), "graphicsMenu gameTypeMenu selectVehicleMenu showroom freeRideStagesMenu parkingStagesMenu getCoinsMenu loadingMenu ArenaLevelsMenu iapMenu cantSelectThisVehicle buyThisVehicle showroomCamera");
            menu.showroomCamera.AddComponent<TCS_OrbitCamera>().target = menu.spawnTransform;
            return;
        }
        GameObject spawnPoint = new GameObject("spawnPoint");
        spawnPoint.transform.position = new Vector3(0, 0, 5);
        Add<TCS_GameplayHandler>().spawnPoint = spawnPoint.transform;
        Wire(Add<ScreenFader>(), "");
        new GameObject("platform02");
        if (scene.name.StartsWith("Arena"))
        {
            TCS_ArenaHandler arena = Add<TCS_ArenaHandler>();
            arena.Levels = new[] { new TCS_ArenaHandler.Level { AiCars = new[] { new GameObject("AiCar1"), new GameObject("AiCar2"), new GameObject("AiCar3") } } };
            arena.IsNetwork = scene.name == "Arena_Multiplayer";
            if (arena.IsNetwork)
                Add<NetworkGameHandler>();
        }
        Wire(Add<TCS_MenuHandlerGameplay>(), "gameoverCanvas optionsMenu tiltInfo");
    }

    static T Add<T>() where T : MonoBehaviour, new()
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    /// <summary>
    /// Gives each object field of the behaviour an object named after the field; the hidden ones start inactive.
    /// </summary>
    static T Wire<T>(T behaviour, string hidden) where T : MonoBehaviour
    {
        foreach (var field in typeof(T).GetFields().Where(f => typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)))
        {
            if (field.FieldType == typeof(Sprite))
            {
                field.SetValue(behaviour, new Sprite { name = field.Name });
                continue;
            }
            GameObject g = new GameObject(field.Name);
            field.SetValue(behaviour, field.FieldType == typeof(GameObject) ? g : field.FieldType == typeof(Transform) ? g.transform
                : typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(field.FieldType).Invoke(g, null));
            g.SetActive(!hidden.Split(' ').Contains(field.Name));
        }
        return behaviour;
    }

    /// <summary>
    /// Finds an object of the loaded scene by name, also when it is inactive.
    /// </summary>
    public static GameObject Find(string name)
    {
        return SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault(g => g.name == name);
    }

    /// <summary>
    /// Calls a public method of the scene's menu handler as a UI button does, then runs one second.
    /// </summary>
    public static void Click(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        MonoBehaviour handler = (MonoBehaviour)TCS_MenuHandlerMainMenu.Instance ?? TCS_MenuHandlerGameplay.Instance;
        var method = handler.GetType().GetMethod(words[0]);
        if (method == null)
        {
            Console.WriteLine("No button " + words[0]);
            return;
        }
        try
        {
            object[] args = method.GetParameters().Select(p => words.Length < 2 ? (p.HasDefaultValue ? p.DefaultValue : null)
                : p.ParameterType == typeof(GameObject) ? Find(words[1]) : Convert.ChangeType(words[1], p.ParameterType)).ToArray();
            method.Invoke(handler, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
        catch (Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
        RunSeconds(1);
    }

    public static void RunSeconds(float seconds)
    {
        for (int frame = 0; frame < seconds / 0.02f && !quit; frame++)
            Application.RunFrame();
    }

    /// <summary>
    /// Prints what the screen shows: the active objects, with each Text's text, Slider's value and Image's sprite.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("== " + SceneManager.GetActiveScene().name);
        foreach (GameObject g in SceneManager.GetActiveScene().GetRootGameObjects().Where(g => g.activeSelf))
        {
            Text text = g.GetComponent<Text>();
            Slider slider = g.GetComponent<Slider>();
            Image image = g.GetComponent<Image>();
            Console.WriteLine("  " + g.name + (text ? ": " + text.text : slider ? ": " + slider.value : image && image.sprite ? ": " + image.sprite.name : ""));
        }
    }
}
