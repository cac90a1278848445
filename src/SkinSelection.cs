/*
 * Lets the player cycle through a sorted set of dice skins, previewing each one on every die in
 * the scene, and then keep it or revert it. Awake sorts the skins and caches the scene objects,
 * plus the Body and Numbers children of each "Dice"-tagged object. Start restores the saved skin
 * and hides the panel. Open hides the modifier controls and records the current skin, Next and
 * Previous step through the array with wraparound, and Cancel puts the recorded skin back. Apply
 * shows a rewarded video, and only its result callback writes the skin name to PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class SkinSelection : MonoBehaviour {

    private Animator animator;
    private GameObject decreaseModifierButton;
    private GameObject increaseModifierButton;
    private GameObject modifier;
    private GameObject screenshotButton;
    private HapticFeedback hapticFeedback;
    /// <summary>
    /// Filled only in Awake, so dice created after that are not restyled.
    /// </summary>
    private List<Transform> allDiceBodies = new List<Transform>();
    private List<Transform> allDiceNumbers = new List<Transform>();
    private MaterialAnimator materialAnimator;
    /// <summary>
    /// Snapshot taken in Open so that Cancel can revert the preview.
    /// </summary>
    private Skin previouslySelectedSkin;
    private Skin selectedSkin;
    private Text selectedSkinText;
    /// <summary>
    /// Fallback name used when nothing is saved or the saved name matches no skin.
    /// </summary>
    private string defaultSkinName = "Blue Marble";  // set default skin name here
    public Skin[] skins;  // skins are sorted by their sort name on awake

    private void Awake() {
        SortSkins();

        // Grab a bunch of game objects
        decreaseModifierButton = GameObject.Find("DecreaseModifierButton");
        increaseModifierButton = GameObject.Find("IncreaseModifierButton");
        modifier = GameObject.Find("Modifier");
        screenshotButton = GameObject.Find("ScreenshotButton");

        // Grab a bunch of components
        animator = GetComponent<Animator>();
        hapticFeedback = GetComponent<HapticFeedback>();
        materialAnimator = GameObject.Find("MaterialAnimator").GetComponent<MaterialAnimator>();
        selectedSkinText = GameObject.Find("SelectedSkinText").GetComponent<Text>();

        // Go get every dice in the game
        GameObject[] alldice = GameObject.FindGameObjectsWithTag("Dice");

        // Go through all the die..
        foreach (GameObject dice in alldice) {

            // ...then go through all the transforms of the die
            foreach (Transform t in dice.transform) {

                // ..and keep references to the gameobjects that should change skins
                if (t.name == "Body") {
                    // Only direct children are checked, and they must be named exactly "Body" or
                    // "Numbers" to be restyled.
                    allDiceBodies.Add(t);
                } else if (t.name == "Numbers") {
                    allDiceNumbers.Add(t);
                }
            }
        }

    }

    private void Start() {
        RestoreLastSkinSelection();
        // The saved skin is applied to the dice before the panel hides itself, so it shows even if
        // the panel is never opened.
        gameObject.SetActive(false);
    }

    private void OnSwipe(string direction) {
        if (direction == "Left") {
            Previous();
        } else if (direction == "Right") {
            Next();
        }
    }

    private void SortSkins() {
        // OrderBy is stable, so skins with equal sortName keep their inspector order, and Next and
        // Previous walk this order.
        skins = skins.OrderBy(skin => skin.sortName).ToArray();
    }

    private void RestoreLastSkinSelection() {
        // PlayerPrefs returns the default name when "SkinName" has never been written.
        string savedSkinName = PlayerPrefs.GetString("SkinName", defaultSkinName);

        // Matching is by name, and if several skins match, the last one wins.
        foreach (Skin skin in skins) {
            if (skin.name == savedSkinName) {
                selectedSkin = skin;
                previouslySelectedSkin = selectedSkin;
            }
        }

        // a failsafe if a skin is no longer found
        if (selectedSkin == null) {
            PlayerPrefs.SetString("SkinName", defaultSkinName);
            // Saving the default and recursing makes the second pass look up the default instead,
            // so a saved name that matches no skin becomes "Blue Marble".
            RestoreLastSkinSelection();
        }

        RenderSelectedSkin();
    }

    private void Close() {
        // Scales and the modifier are reset here, but the panel itself is deactivated later in
        // CloseAnimationFinished.
        animator.Play("SkinSelectionClose");
        decreaseModifierButton.transform.localScale = Vector3.one;
        increaseModifierButton.transform.localScale = Vector3.one;
        screenshotButton.transform.localScale = Vector3.one;
        modifier.SetActive(true);
    }

    private void CloseAnimationFinished() {
        gameObject.SetActive(false);
    }


    private void RenderSelectedSkin() {
        selectedSkinText.text = selectedSkin.name.ToUpper();

        foreach (Transform diceBody in allDiceBodies) {
            Renderer diceRenderer = diceBody.GetComponent<Renderer>();
            // sharedMaterial swaps the asset on every body renderer without creating per-renderer
            // copies.
            diceRenderer.sharedMaterial = selectedSkin.diceBodyMaterial;
        }

        foreach (Transform diceNumber in allDiceNumbers) {
            Renderer diceRenderer = diceNumber.GetComponent<Renderer>();
            // Accessing .material gives each numbers renderer its own instance, so only that
            // renderer's color changes.
            diceRenderer.material.color = selectedSkin.diceNumberColor;
        }

        if (selectedSkin.animateTextureOffset) {
            // The texture offset animation is started only for skins that ask for it.
            materialAnimator.StartAnimating(selectedSkin.diceBodyMaterial, true);
        }
    }


    private void ShowAd() {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    private void HandleShowResult(ShowResult showResult) {
        // The name is saved whatever the ad result is, so a finished, skipped or failed ad all
        // keep the skin.
        PlayerPrefs.SetString("SkinName", selectedSkin.name);
        hapticFeedback.Impact();
    }


    private int IndexOfSelectedSkin() {
        // Stays 0 when no skin has the selected name, which sends Next to index 1 and Previous to
        // the last skin.
        int selectedIndex = 0;
        int currentIndex = 0;

        foreach (Skin skin in skins) {
            if (skin.name == selectedSkin.name) {
                selectedIndex = currentIndex;
            }
            currentIndex++;
        }

        return selectedIndex;
    }


    public void Open() {
        decreaseModifierButton.transform.localScale = Vector3.zero;
        increaseModifierButton.transform.localScale = Vector3.zero;
        screenshotButton.transform.localScale = Vector3.zero;
        previouslySelectedSkin = selectedSkin;
        modifier.SetActive(false);
        gameObject.SetActive(true);
    }

    public void Next() {
        int currentIndex = IndexOfSelectedSkin();
        // With 3 skins, index 2 gives 3 == Length, so the selection wraps to skins[0].
        bool isLastSkin = (currentIndex + 1) == skins.Length;
        if (isLastSkin) {
            selectedSkin = skins[0];
        } else {
            selectedSkin = skins[currentIndex + 1];
        }
        RenderSelectedSkin();
    }

    public void Previous() {
        int currentIndex = IndexOfSelectedSkin();
        bool isFirstSkin = currentIndex == 0;

        if (isFirstSkin) {
            // From index 0 with 3 skins, this wraps to skins[2].
            selectedSkin = skins[skins.Length - 1];
        } else {
            selectedSkin = skins[currentIndex - 1];
        }
        RenderSelectedSkin();
    }

    public void Apply() {
        ShowAd();
        // Close runs right after Show, and the save happens later in HandleShowResult.
        Close();
    }

    public void Cancel() {
        // Restores the skin recorded by Open and re-renders it, so the dice drop the preview.
        selectedSkin = previouslySelectedSkin;
        RenderSelectedSkin();
        Close();
    }


}
