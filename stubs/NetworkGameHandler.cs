// Stand-in for the multiplayer layer: no networking; CleanUp only records that the network game was left.
using UnityEngine;

namespace WelbeVel.Networking
{
    public class NetworkGameHandler : MonoBehaviour
    {
        private static NetworkGameHandler _Instance;
        public static NetworkGameHandler Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = FindObjectOfType<NetworkGameHandler>();
                }

                return NetworkGameHandler._Instance;
            }
        }

        public bool cleanedUp;

        public void CleanUp()
        {
            cleanedUp = true;
        }
    }
}
