using UnityEngine;

/// <summary>
/// The arena's levels and how many of their AI cars have died.
/// </summary>
public class TCS_ArenaHandler : MonoBehaviour
{
    private static TCS_ArenaHandler _Instance;
    public static TCS_ArenaHandler Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<TCS_ArenaHandler>();
            }

            return TCS_ArenaHandler._Instance;
        }
    }

    [System.Serializable]
    public class Level
    {
        public GameObject[] AiCars;
    }

    public int diedAICars;
    public bool IsNetwork;
    public Level[] Levels;
}
