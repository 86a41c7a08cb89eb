using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets taps through only where the sprite's pixel is not fully transparent. The Image's whole
/// sprite texture is sampled, so the texture must be readable.
/// </summary>
public class AlphaRaycastFilter : MonoBehaviour, ICanvasRaycastFilter {
    private RectTransform rectTransform;
    private Image image;
    
    private void Awake() {
        rectTransform = this.transform as RectTransform;
        image = this.GetComponent<Image>();
    }

    /*
     * Determine how a click is processed.
     * Return true if the click event is accepted
     * Return false if the click is ignored.
     */
    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) {
        Vector2 localPoint;
        
        // Only a point inside the rect gives a sample between zero and one. For a 100 by 50 rect
        // with min at (-50,-25), local (0,0) gives (0.5,0.5).
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPoint, eventCamera, out localPoint);

        // Normalize local coordinates.
        Vector2 normalized = localPoint - rectTransform.rect.min;
        normalized.x /= rectTransform.rect.width;
        normalized.y /= rectTransform.rect.height;

        // Convert normalized position into image space.
        Texture2D tex = image.sprite.texture;

        // A 256 wide texture at 0.5 samples column 128. A result of exactly 1 maps one past the
        // last pixel.
        Color pColor = tex.GetPixel((int) (normalized.x * tex.width), (int) (normalized.y * tex.height));

        // The click is accepted only if the pixel at the normalized position has an alpha above zero.
        return pColor.a > 0;
    }
}
