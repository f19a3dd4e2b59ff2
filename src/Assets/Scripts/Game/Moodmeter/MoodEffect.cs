using System.Collections;
using UnityEngine;

// Shows a client's mood change above the client for a moment.
public class MoodEffect : MonoBehaviour
{
	public enum EffectType
	{
		up,
		down,
		leave
	}

	[SerializeField] private SpriteRenderer view;
	// One sprite per EffectType, in its order.
	[SerializeField] private Sprite[] sprites;
	[SerializeField] private float timeShow = 1f;

	private void Awake()
	{
		view.enabled = false;
	}

	public void ShowEffect(EffectType type)
	{
		view.sprite = sprites[(int)type];
		view.enabled = true;
		StopAllCoroutines();
		StartCoroutine(Hiding());
	}

	private IEnumerator Hiding()
	{
		yield return new WaitForSeconds(timeShow);
		view.enabled = false;
	}
}
