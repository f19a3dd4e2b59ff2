/*
 * Shows a mood value as a sprite and passes mood up and down effects to a particle controller.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class MoodMeter : MonoBehaviour
{
	[SerializeField] private SpriteRenderer sprite;
	[SerializeField] private Sprite[] sprites;
	[SerializeField] private MoodParticleController controller;

	public void UpdateVisuals(int value)
	{
		// Indexed from the end, so 0 shows the last sprite. value must lie within 0..Length-1,
		// which is 0..9 for ten sprites.
		sprite.sprite = sprites[sprites.Length - 1 - value];
	}

	public void Show(bool show)
	{
		gameObject.SetActive(show);
	}

	public void MoodDown()
	{
		controller.MoodDown();
	}

	public void MoodUp()
	{
		controller.MoodUp();
	}
}
