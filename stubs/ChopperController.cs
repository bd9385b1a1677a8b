// Stand-in for the helicopter asset's controller: the HUD only asks whether a player has one.
using UnityEngine;

public class ChopperController : MonoBehaviour
{
}
