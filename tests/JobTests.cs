/*
 * Drives the example program through xUnit to check the skin panel and the toggle. Most tests save
 * a skin name, rebuild the scene and run typed commands, each followed by one frame, then read the
 * shown text, the saved name, the dice renderers or the scene's objects. The scene, saved
 * preferences and vibration count are static, so tests rebuild first and measure vibrations as a
 * difference.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests {

    private static string Shown() => GameObject.Find("SelectedSkinText").GetComponent<Text>().text;

    /// <summary>
    /// A null default tells "nothing saved" apart from any saved name.
    /// </summary>
    private static string Saved() => PlayerPrefs.GetString("SkinName", null);

    private static bool PanelShown() => Program.panel.gameObject.activeSelf;

    private static void Start(string savedSkinName, params string[] commands) {
        // Saved before the build, so the panel finds it as it would at startup.
        PlayerPrefs.SetString("SkinName", savedSkinName);
        Program.BuildScene();
        commands.ToList().ForEach(Program.Command);
    }

    [Fact]
    public void StartRestoresTheSavedSkin() {
        Start("Lava");
        // Lava is listed first in BuildScene, so index 2 expects the skins ordered by sortName by
        // now.
        Skin lava = Program.panel.skins[2];
        foreach (Renderer[] parts in GameObject.FindGameObjectsWithTag("Dice").Select(d => d.transform.Cast<Transform>().Select(t => t.GetComponent<Renderer>()).ToArray())) {
            Assert.Same(lava.diceBodyMaterial, parts[0].sharedMaterial);
            // Reads through material, the renderer's own copy, which is where the colour is
            // expected.
            Assert.Equal(lava.diceNumberColor, parts[1].material.color);
        }
        Assert.Equal("LAVA", Shown());
        Assert.False(PanelShown());
        Program.Frame();
        // One frame scrolls Lava's offset by 0.1/60, about 0.00167.
        Assert.True(lava.diceBodyMaterial.mainTextureOffset.x > 0);

        // An unknown saved name is expected to fall back to Blue Marble, first by sortName, and to
        // save it.
        Start("No Such Skin");
        Assert.Equal("BLUE MARBLE", Shown());
        Assert.Equal("Blue Marble", Saved());
    }

    [Fact]
    public void OpenHidesTheModifierAndShowsThePanel() {
        Start("Blue Marble", "open");
        Assert.Equal(Vector3.zero, GameObject.Find("ScreenshotButton").transform.localScale);
        Assert.Null(GameObject.Find("Modifier"));
        Assert.True(PanelShown());
    }

    [Fact]
    public void BrowsingFollowsSortNameAndWraps() {
        Start("Blue Marble", "open");
        // Select is lazy, so the commands run one by one as Assert.Equal enumerates: Felt, Lava,
        // wrap to Blue Marble, back to Lava, and so on; "swipe Up" leaves Lava.
        var shown = new[] { "next", "next", "next", "previous", "swipe Right", "swipe Left", "swipe Up" }.Select(command => {
            Program.Command(command);
            return Shown();
        });
        Assert.Equal(new[] { "FELT", "LAVA", "BLUE MARBLE", "LAVA", "BLUE MARBLE", "LAVA", "LAVA" }, shown);
    }

    [Fact]
    public void ApplySavesWithOneTapAndCloses() {
        int vibrations = Handheld.vibrations;
        Start("Blue Marble", "open", "next", "apply");
        Assert.Equal("Felt", Saved());
        Assert.Equal(vibrations + 1, Handheld.vibrations);
        Assert.Equal(Vector3.one, GameObject.Find("ScreenshotButton").transform.localScale);
        Assert.NotNull(GameObject.Find("Modifier"));
        Assert.False(PanelShown());
    }

    [Fact]
    public void CancelGoesBackAndSavesNothing() {
        Start("Felt", "open", "next", "cancel");
        Assert.Equal("FELT", Shown());
        Assert.Equal("Felt", Saved());
    }

    [Fact]
    public void ToggleHidesItsGraphicWhileOn() {
        Program.BuildScene();
        Graphic graphic = Program.toggle.targetGraphic;
        // The toggle starts on, so its graphic is expected hidden.
        Assert.False(graphic.enabled);
        Program.Command("toggle");
        Assert.True(graphic.enabled);
    }
}
