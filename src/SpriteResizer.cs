/*
 * Scales a SpriteRenderer on Start so the sprite covers the main orthographic camera's whole view.
 * Both axes use the larger of the two ratios, and any overflow on the other axis is left as is.
 */
using UnityEngine;

public class SpriteResizer : MonoBehaviour {

    // Use this for initialization
    void Start() {
        Resize();
    }

    private void Resize() {
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();
        if (renderer == null) {
            return;
        }

        // Resetting first leaves z at 1, since only x and y are set afterwards.
        transform.localScale = Vector3.one;

        float width, height;

        width = renderer.sprite.bounds.size.x;
        height = renderer.sprite.bounds.size.y;
        // The view's world height is twice the orthographic size, and its width follows from the
        // screen aspect ratio.
        float worldScreenHeight = Camera.main.orthographicSize * 2f;
        float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

        float scaleX = worldScreenWidth / width;
        float scaleY = worldScreenHeight / height;

        // Example: a 10x5.625 view and a 4x8 sprite give scaleX 1.41 and scaleY 1.25, so 1.41 is
        // used and the height overflows.
        if (scaleX > scaleY) {
            Vector3 scale = transform.localScale;

            scale.y = scale.x = scaleX;

            transform.localScale = scale;
        } else {
            Vector3 scale = transform.localScale;

            scale.y = scale.x = scaleY;

            transform.localScale = scale;
        }
    }
}
