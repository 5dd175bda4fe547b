// Stand-in for the NiceVibrations asset (MoreMountains.NiceVibrations): the phone's vibrator. It logs
// the haptic it would play.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Selection }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type)
        {
            Debug.Log("Vibration: " + type);
        }
    }
}
