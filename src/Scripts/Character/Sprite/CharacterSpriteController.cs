/*
 * Makes a character sprite follow a navigation agent and animate its movement. Every frame, Update
 * copies the agent's x and z, with z shifted by 90, and computes y from the sort pivot's z. It
 * raises or lowers the sorting order when the agent crosses the bar's z. It then derives a
 * movement direction from the change in position since the previous frame, which sets the facing,
 * the Run bool and the Dir integer. PlayAnimateSnapshot freezes this direction logic until
 * ExitSnapshotAnimate is called.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;

public class CharacterSpriteController : MonoBehaviour
{
    private readonly Vector3 leftScale = new Vector3(-1, 1, 1);
    private readonly Vector3 rightScale = new Vector3(1, 1, 1);

    [SerializeField] private Transform agent;
    [SerializeField] private Animator anim;
    
    private Vector3 lastPos;

    [SerializeField] private float zOffset = 0f;
    [SerializeField] private GameObject pivotSort;

    private bool doAnything;

    private void Start()
    {
        // When no pivot is assigned, this object's own z is used for sorting.
        if (pivotSort == null)
            pivotSort = gameObject;
        _sprite = GetComponent<SpriteRenderer>();

        StartCoroutine(ChangeIdleAnim());
        lastPos = transform.position;

        // Uses the last BarController found among the upgrade objects; SortingKostil needs this
        // transform.
        foreach (var item in LocalSingletonBehaviour<UpgradesManager>.I.UpgradeObjects)
        {
            if (item is BarController)
                _barTransform = (item as BarController).transform;
        }
    }
    
    private void Update()
    {
        Vector3 newPos = new Vector3(agent.transform.position.x, Utils.SortSprite(pivotSort.transform.position.z) + zOffset, agent.transform.position.z + 90f);
        transform.position = newPos;

        SortingKostil();

        // A frame without movement normalizes to the zero vector, which sets Run to false in
        // Animate.
        Vector3 dir = (newPos - lastPos).normalized;
        Animate(dir);
        lastPos = transform.position;
    }
    
    private SpriteRenderer _sprite;
    public SortingGroup sortingGroup;
    
    private Transform _barTransform;
    private bool _sortedUP;
    private bool _sortedDown;
    /// <summary>
    /// The flags let each crossing of the bar's z change the order once. In front of the bar (z ≤
    /// bar z) the order goes up by 3, and behind it down by 3, so the two shifts cancel out.
    /// </summary>
    private void SortingKostil()
    {
        if (agent.position.z <= _barTransform.position.z && !_sortedUP)
        {
            ChangeSortingLayer(3);
            _sortedUP = true;
            _sortedDown = false;
        }
        if (agent.position.z >= _barTransform.position.z && !_sortedDown)
        {
            ChangeSortingLayer(-3);
            _sortedUP = false;
            _sortedDown = true;
        }
    }
    
    private void ChangeSortingLayer(int value)
    {
        // A SortingGroup, when assigned, takes precedence over the sprite's own sorting order.
        if (sortingGroup)
            sortingGroup.sortingOrder += value;
        else
            _sprite.sortingOrder += value;
    }

    public void Animate(Vector3 dir)
    {
        // Set while the snapshot animation plays, so that movement does not change the facing or
        // the Run state.
        if (doAnything)
            return;

        if (dir.x != 0)
            transform.localScale = dir.x > 0 ? rightScale : leftScale;

        if (dir.magnitude > 0)
        {
            anim.SetBool("Run", true);
            // x is taken as absolute because flipping the scale already handles left and right.
            // Example: pure +z motion gives 0°, giving Dir 0; sideways motion gives 90°, giving
            // Dir 1; pure −z motion gives 180°, giving Dir 2.
            anim.SetInteger("Dir", CalculateDirection(Vector2.Angle(new Vector2(Mathf.Abs(dir.x), dir.z), Vector2.up)));
        }
        else
        {
            anim.SetBool("Run", false);
        }
    }

    private int CalculateDirection(float angle)
    {
        if(angle >= 0 && angle < 45f)
        {
            return 0;
        }
        else if(angle >= 45f && angle < 135f)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }

    public void PlayAnimateCut()
    {
        anim.SetTrigger("Cut");
    }

    const float Pi = 180f;

    public
        void PlayAnimateSnapshot()
    {
        anim.SetBool("Run", false);

        doAnything = true;
        // Snapshot always plays facing right.
        transform.localScale = rightScale;
        anim.SetTrigger("Snapshot");
    }

    public void ExitSnapshotAnimate()
    {
        doAnything = false;
        anim.SetTrigger("ExitSnapshot");
    }

    IEnumerator ChangeIdleAnim()
    {
        while (true)
        {
            anim.SetInteger("RandomIdle", Random.Range(0, 3));

            yield return new WaitForSeconds(2f);
        }
    }
}
