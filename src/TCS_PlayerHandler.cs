using UnityEngine;

/// <summary>
/// The player's vehicle: energy, coins and speed, read by the HUD.
/// </summary>
public class TCS_PlayerHandler : MonoBehaviour
{
    // 0–100; the player dies at 0.
    public float totalEnergy = 100;
    public int totalCoins;
    public int overSpeedCoins;
    // In km/h.
    public float speed;

    void Update()
    {
        speed = GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
    }
}
