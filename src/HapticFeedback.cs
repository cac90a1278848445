/*
 * Turns each call to Impact into one device vibration.
 */
using UnityEngine;

public class HapticFeedback : MonoBehaviour {

    public void Impact() {
        Handheld.Vibrate();
    }

}
