/*
 * Makes a dog sprite follow a navigation agent each frame. x and z come from the agent, and y from
 * a sorting helper applied to a pivot's z. Facing and the run animation follow the movement since
 * the last frame, and the draw order shifts as the agent passes the bar's z. The dog also shows an
 * icon for the ingredient it carries and picks a random idle variant every two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class DogSpriteController : MonoBehaviour
{
	public SortingGroup sortingGroup;
	[SerializeField] private List<Ingredient> listIngredient;
	[SerializeField] private Transform agent;
	[SerializeField] private Animator anim;
	[SerializeField] private float zOffset;
	[SerializeField] private GameObject pivotSort;
	[SerializeField] private GameObject _inventory;
	[SerializeField] private SpriteRenderer _ingridientSprite;
	private const float Pi = 180;
	private readonly Vector3 leftScale = new Vector3(-1, 1, 1);
	private readonly Vector3 rightScale = new Vector3(1, 1, 1);
	private Vector3 lastPos;
	private SpriteRenderer _sprite;
	private Transform _barTransform;
	private bool _sortedUP;
	private bool _sortedDown;

	private void Start()
	{
		if (pivotSort == null)
			pivotSort = gameObject;
		_sprite = GetComponent<SpriteRenderer>();
		StartCoroutine(ChangeIdleAnim());
		lastPos = transform.position;


		// The last BarController found is used. The bar must exist, because the sorting check
		// reads it every frame.
		foreach (var o in LocalSingletonBehaviour<UpgradesManager>.I.UpgradeObjects)

		{
			if (o is BarController)
			{
				_barTransform = (o as BarController).transform;
			}
		}
	}

	/// <summary>
	/// Ingredients in listIngredient leave the icon unchanged, null hides it, and any other
	/// ingredient shows its sprite.
	/// </summary>
	public void UpdateInventory(Ingredient ingridient = null)
	{
		if (listIngredient.Contains(ingridient))
			return;

		if (ingridient == null)
		{
			_inventory.gameObject.SetActive(false);
			return;
		}

		_inventory.gameObject.SetActive(true);
		_ingridientSprite.sprite = LocalSingletonBehaviour<ResourcesManager>.Instance.GetIngridientSprite(ingridient);
	}

	private void Update()
	{
		var posForSorting = pivotSort.transform.position;
		var newPos = new Vector3(agent.transform.position.x, Utils.SortSprite(posForSorting.z) + zOffset,
			agent.transform.position.z);

		transform.position = newPos;
		SortingKostil();
		var dir = (newPos - lastPos).normalized;
		Animate(dir);
		lastPos = transform.position;
	}

	/// <summary>
	/// The flags make each shift happen once per crossing. Reaching or passing the bar's z lowers
	/// the order by 3, and going back raises it by 3, so the order alternates between two values 3
	/// apart.
	/// </summary>
	void SortingKostil()
	{
		if (agent.position.z <= _barTransform.position.z && _sortedUP == false)

		{
			ChangeSortingLayer(3);
			_sortedUP = true;
			_sortedDown = false;
		}

		if (agent.position.z >= _barTransform.position.z && _sortedDown == false)

		{
			ChangeSortingLayer(-3);
			_sortedUP = false;
			_sortedDown = true;
		}
	}

	/// <summary>
	/// Subtracts value from the SortingGroup's order when one is assigned, and from the sprite
	/// renderer's otherwise.
	/// </summary>
	private void ChangeSortingLayer(int value)
	{
		if (sortingGroup)
			sortingGroup.sortingOrder = sortingGroup.sortingOrder -= value;

		else
			_sprite.sortingOrder -= value;
	}

	public void Animate(Vector3 dir)
	{
		// With no sideways movement the current facing is kept.
		if (dir.x != 0)
			transform.localScale = dir.x > 0 ? rightScale : leftScale;
		if (dir.magnitude > 0)
		{
			anim.SetBool("Run", true);
			// Because x is taken as absolute, the angle runs 0..180. Straight +z gives 0, pure
			// sideways (90) gives 2, and straight -z gives 4.
			anim.SetInteger("Dir", CalculateDirection(Vector2.Angle(new Vector2(Mathf.Abs(dir.x), dir.z), Vector2.up)));
		}
		else
			anim.SetBool("Run", false);
	}

	private int CalculateDirection(float angle)
	{
		if (angle >= 0 && angle < 22.5f)
			return 0;
		if (angle >= 22.5f && angle < 67.5f)
			return 1;
		if (angle >= 67.5f && angle < 112.5f)
			return 2;
		if (angle >= 112.5f && angle < 157.5f)
			return 3;
		return 4;
	}

	private IEnumerator ChangeIdleAnim()
	{
		while (true)
		{
			// Integer Range excludes 3, so the idle variant is 0, 1 or 2.
			anim.SetInteger("RandomIdle", UnityEngine.Random.Range(0, 3));
			yield return new WaitForSeconds(2f);
		}
	}
}
