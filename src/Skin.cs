/*
 * Holds one skin's name, sort key, dice body material and number colour.
 */
using UnityEngine;

[System.Serializable]
public class Skin {
    public string name;
    public string sortName;
    public Material diceBodyMaterial;
    public Color diceNumberColor;
    public bool animateTextureOffset;
}
