/*
 * Shows a progress value from 0 to 1 by picking one sprite from an ordered array. Setting Value
 * clamps it and redraws the image at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteProgressBarController : MonoBehaviour
{
    [SerializeField] private Sprite[] sprites;
    private float valueBar;
    private Image image;

    public void Init()
    {
        if (image == null)
            image = GetComponent<Image>();
    }
    private void Draw()
    {
        Init();
        if (image != null)
        {
            image.sprite = GetSprite();
        }
    }
    private Sprite GetSprite()
    {
        // The clamped value is scaled to the last index and floored. With five sprites, 0.6 gives
        // index 2, and only a value of exactly 1 reaches index 4.
        return sprites[Mathf.FloorToInt(Value * (sprites.Length - 1))];
    }

    public float Value
    {
        get { return valueBar;  }
        set { valueBar = Mathf.Clamp01(value); Draw(); }
    }
}
