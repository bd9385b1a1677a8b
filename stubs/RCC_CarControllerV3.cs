// Stand-in for the car-physics asset's vehicle controller: only the boost the HUD reads.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    // Boost, 0–100, full at start.
    public float NoS = 100;
}
