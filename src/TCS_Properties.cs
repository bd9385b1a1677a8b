using UnityEngine;

/// <summary>
/// Game-wide settings, set in the scene.
/// </summary>
public class TCS_Properties : MonoBehaviour
{
    private static TCS_Properties _Instance;
    public static TCS_Properties Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<TCS_Properties>();
            }

            return TCS_Properties._Instance;
        }
    }

    public float timeScale = 1;
    // In km/h; at or above it the HUD shows the over-speed bar.
    public float minimumSpeedForOverSpeed = 100;
    public bool _1MMoneyForTesting = false;
}
