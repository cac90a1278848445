// Stand-in for Unity's UI: the members that are called, drawing nothing.
namespace UnityEngine.UI;

public class Graphic : MonoBehaviour {
}

public class Text : Graphic {
    public string text;
}

public class Toggle : MonoBehaviour {
    private bool on;
    public Graphic targetGraphic;
    public Events.UnityEvent<bool> onValueChanged = new();

    public bool isOn {
        get => on;
        set {
            if (on != value) {
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
