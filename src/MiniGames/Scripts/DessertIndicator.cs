using UnityEngine;

// Marks a place with the dessert it waits for; taken from the pool and given back when hidden.
public class DessertIndicator : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer icon;

	public Ingredient Ingridient { get; private set; }

	public void ShowIndicator(Ingredient ingredient)
	{
		Ingridient = ingredient;
		icon.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(ingredient);
	}

	public void HideIndicator()
	{
		LocalSingletonBehaviour<ObjectPool>.I.FreeItem(gameObject);
	}
}
