/*
 * Hides the toggle's target graphic while the toggle is on and shows it while off, resyncing
 * whenever the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleGraphicSwap : MonoBehaviour {
    Toggle toggle;

    void Awake() {
        toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(OnTargetToggleValueChanged);
    }

    void OnEnable() {
        toggle.targetGraphic.enabled = !toggle.isOn;
    }

    void OnTargetToggleValueChanged(bool on) {
        toggle.targetGraphic.enabled = !on;
    }

}
