// Plays Unity's part: builds the scene, then makes each typed command a tap or swipe and a frame.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
    /// <summary>
    /// Both are set by BuildScene and replaced on every rebuild, so the tests read them afresh
    /// after each build.
    /// </summary>
    internal static SkinSelection panel;
    internal static Toggle toggle;

    public static void Main() {
        BuildScene();
        Console.WriteLine(Describe());
        // Console.ReadLine gives null at the end of input, which counts as "quit", so closed input
        // ends the loop.
        for (string command; (command = Console.ReadLine() ?? "quit") != "quit";) {
            Command(command);
            Console.WriteLine(Describe());
        }
    }

    internal static void BuildScene() {
        // Clearing first lets the tests build the scene again and again without old objects
        // answering Find or receiving messages.
        GameObject.scene.Clear();
        foreach (string name in new[] { "DecreaseModifierButton", "IncreaseModifierButton", "ScreenshotButton", "Modifier" }) {
            new GameObject(name);
        }
        new GameObject("MaterialAnimator").AddComponent<MaterialAnimator>();
        new GameObject("SelectedSkinText").AddComponent<Text>();
        for (int i = 0; i < 2; i++) {
            // Each die gets Body then Numbers as children, the order Describe and the tests rely
            // on when they read index 0 and 1.
            GameObject dice = new GameObject("Dice") { tag = "Dice" };
            foreach (string part in new[] { "Body", "Numbers" }) {
                GameObject child = new GameObject(part);
                child.transform.SetParent(dice.transform);
                child.AddComponent<Renderer>().sharedMaterial = new Material { name = part };
            }
        }
        toggle = new GameObject("Toggle").AddComponent<Toggle>();
        toggle.targetGraphic = toggle.gameObject.AddComponent<Text>();
        // Set on before ToggleGraphicSwap is added, so the change event fires while that component
        // cannot yet be listening, and the swap finds the toggle already on when it wakes.
        toggle.isOn = true;
        toggle.gameObject.AddComponent<ToggleGraphicSwap>();

        GameObject panelObject = new GameObject("SkinSelection");
        panelObject.SetActive(false);  // so that its skins are set before it wakes
        // Added while the object is inactive, so none of these wake until SetActive(true), and
        // then in the order added.
        panelObject.AddComponent<Animator>();
        panelObject.AddComponent<HapticFeedback>();
        panel = panelObject.AddComponent<SkinSelection>();
        // The sort names put Blue Marble (1), Felt (2) and Lava (3) in that order though Lava is
        // listed first; only Lava scrolls its texture.
        panel.skins = new[] { MakeSkin("Lava", "3", 1, true), MakeSkin("Blue Marble", "1", 0.5f), MakeSkin("Felt", "2", 0) };
        panelObject.SetActive(true);
        // The stub wakes components but never calls Start, so Start is sent here once, after the
        // panel's skins are in place.
        Send("Start");
    }

    private static Skin MakeSkin(string name, string sortName, float shade, bool animate = false) =>
        new Skin { name = name, sortName = sortName, diceBodyMaterial = new Material { name = name }, diceNumberColor = new Color(shade, shade, shade), animateTextureOffset = animate };

    internal static void Command(string command) {
        switch (command) {
            case "open": panel.Open(); break;
            case "next": panel.Next(); break;
            case "previous": panel.Previous(); break;
            case "apply": panel.Apply(); break;
            case "cancel": panel.Cancel(); break;
            case "toggle": toggle.isOn = !toggle.isOn; break;
            // Any other command counts as a swipe: "swipe Left" sends "Left", and an unknown word
            // is passed on unchanged.
            default: panel.gameObject.SendMessage("OnSwipe", command.Replace("swipe ", "")); break;
        }
        // Every command, including a swipe that changes nothing, is followed by one frame.
        Frame();
    }

    internal static void Frame() {
        Send("Update");
        // The close clip ends within the frame.
        if (panel.gameObject.activeSelf && panel.GetComponent<Animator>().state == "SkinSelectionClose") {
            panel.gameObject.SendMessage("CloseAnimationFinished");
        }
    }

    private static void Send(string message) {
        // ToList picks the active objects before any Update runs, so an object hidden during this
        // frame still gets it and one created during it does not.
        GameObject.scene.Where(g => g.activeSelf).ToList().ForEach(g => g.SendMessage(message));
    }

    private static string Describe() {
        // Per die: body material name, its texture offset x to three decimals, and the numbers'
        // red channel; one frame at 0.1 per second gives 0.00167, shown as 0.002.
        var dice = GameObject.FindGameObjectsWithTag("Dice").Select(d => d.transform.Cast<Transform>().Select(t => t.GetComponent<Renderer>().sharedMaterial).ToArray())
            .Select(m => $"{m[0].name} {m[0].mainTextureOffset.x:0.###} {m[1].color.r}");
        // Find skips inactive objects, so "modifier False" means the Modifier object is hidden;
        // with nothing saved the name prints empty.
        return $"panel {panel.gameObject.activeSelf} | {GameObject.Find("SelectedSkinText").GetComponent<Text>().text} | dice {string.Join(", ", dice)}"
            + $" | modifier {GameObject.Find("Modifier") != null} scale {GameObject.Find("ScreenshotButton").transform.localScale.x} | saved"
            + $" {PlayerPrefs.GetString("SkinName", "")} | vibrations {Handheld.vibrations} | toggle {toggle.isOn} graphic {toggle.targetGraphic.enabled}";
    }
}
