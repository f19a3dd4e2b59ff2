/*
 * Shows an ingredient panel: a heading text plus a fixed grid of three rows of two images, each
 * filled from a sprite passed in by a caller. The close button is public so other code can wire up
 * its click handler.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PanelIngredients : MonoBehaviour
{
	/// <summary>
	/// Each parameter maps to the image field of the same name. preserveAspect is set before the
	/// sprites are swapped, so each sprite keeps its proportions inside its cell. A null sprite
	/// leaves that cell blank.
	/// </summary>
	public void FillingsImage(Sprite row_0_0, Sprite row_0_1, Sprite row_1_0, Sprite row_1_1, Sprite row_2_0, Sprite row_2_1)
	{
		this.row_0_0.preserveAspect = true;
		this.row_0_1.preserveAspect = true;
		this.row_1_0.preserveAspect = true;
		this.row_1_1.preserveAspect = true;
		this.row_2_0.preserveAspect = true;
		this.row_2_1.preserveAspect = true;
		this.row_0_0.sprite = row_0_0;
		this.row_0_1.sprite = row_0_1;
		this.row_1_0.sprite = row_1_0;
		this.row_1_1.sprite = row_1_1;
		this.row_2_0.sprite = row_2_0;
		this.row_2_1.sprite = row_2_1;
	}

	public void SetHeading(string text)
	{
		this.heading.text = text.ToString();
	}

	public Button close;

	[SerializeField]
	private TextMeshProUGUI heading;

	[Header("Первый ряд картинок")]
	[SerializeField]
	private Image row_0_0;

	[SerializeField]
	private Image row_0_1;

	[Header("Второй ряд картинок")]
	[SerializeField]
	private Image row_1_0;

	[SerializeField]
	private Image row_1_1;

	[Header("Третий ряд картинок")]
	[SerializeField]
	private Image row_2_0;

	[SerializeField]
	private Image row_2_1;
}
