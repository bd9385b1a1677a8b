using UnityEngine;

/// <summary>
/// The player's vehicles, in showroom order; the index is the one saved as SelectedVehicleIndex.
/// </summary>
public class TCS_PlayerVehicles : MonoBehaviour
{
    private static TCS_PlayerVehicles _Instance;
    public static TCS_PlayerVehicles Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<TCS_PlayerVehicles>();
            }

            return TCS_PlayerVehicles._Instance;
        }
    }

    [System.Serializable]
    public class PlayerVehicle
    {
        public TCS_PlayerHandler vehicle;
        public float price;
        public bool unlocked;
        public bool selectableForArena;
        public bool selectableForHighway;
    }

    public PlayerVehicle[] vehicles;
}
