using UnityEngine;

/// <summary>
/// Spawns the selected vehicle at the spawn point and tells the HUD when it spawned and when it died.
/// </summary>
public class TCS_GameplayHandler : MonoBehaviour
{
    private static TCS_GameplayHandler _Instance;
    public static TCS_GameplayHandler Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<TCS_GameplayHandler>();
            }

            return TCS_GameplayHandler._Instance;
        }
    }

    public static event System.Action<TCS_PlayerHandler> OnPlayerSpawned;
    public static event System.Action OnPlayerDied;

    public Transform spawnPoint;
    public int CurrentLevel;

    TCS_PlayerHandler player;
    bool playerDied;

    void Start()
    {
        // A restart from the paused options menu would otherwise stay frozen.
        Time.timeScale = TCS_Properties.Instance.timeScale;

        TCS_PlayerHandler vehicle = TCS_PlayerVehicles.Instance.vehicles[PlayerPrefs.GetInt("SelectedVehicleIndex")].vehicle;
        player = Instantiate(vehicle, spawnPoint.position, spawnPoint.rotation);

        if (OnPlayerSpawned != null)
            OnPlayerSpawned(player);
    }

    void Update()
    {
        if (!playerDied && player.totalEnergy <= 0)
        {
            playerDied = true;

            if (OnPlayerDied != null)
                OnPlayerDied();
        }
    }
}
