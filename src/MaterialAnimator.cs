/*
 * Scrolls one material's texture offset sideways each Update once StartAnimating turns it on; at
 * speed 0.1 and 1/60-second frames, x grows about 0.00167 a frame.
 */
using UnityEngine;

public class MaterialAnimator : MonoBehaviour {
    public float scrollSpeed = 0.1f;
    private Material animatedMaterial;
    private bool animating;

    public void StartAnimating(Material material, bool animate) {
        animatedMaterial = material;
        animating = animate;
    }

    private void Update() {
        if (animating) {
            Vector2 offset = animatedMaterial.mainTextureOffset;
            animatedMaterial.mainTextureOffset = new Vector2(offset.x + scrollSpeed * Time.deltaTime, offset.y);
        }
    }

}
