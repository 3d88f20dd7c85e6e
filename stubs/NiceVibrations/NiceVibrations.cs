// Stand-in for the MoreMountains NiceVibrations plug-in (device haptics). No device vibrates: a
// light impact is logged and counted.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public class NiceVibrationsDemoManager : MonoBehaviour
    {
        public int lightImpacts;

        public void TriggerLightImpact()
        {
            lightImpacts++;
            Debug.Log("Vibration: light impact");
        }
    }
}
