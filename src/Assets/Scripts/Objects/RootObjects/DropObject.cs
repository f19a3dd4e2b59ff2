/*
 * Base for pooled pickups that land, wait, pulse and then expire. Each Init overload resets the
 * taken and appeared flags, caches the renderer, trail and collider, disables the collider, and
 * starts Living. Living returns the object to the pool after duration seconds unless Take stops it
 * first. Subclasses store the landing point and value themselves and start the landing flight
 * through StartMoveToPointDrop. MoveToPoint gives the curved path used for both landing and
 * collection.
 */
using System.Collections;
using Cyvatix.Audio;
using Cyvatix.Core;
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class DropObject : RootObject, IPointerEnterHandler
{
    [SerializeField]
    protected Vector3 pointDrop;
    [SerializeField]
    protected bool isTaked;
    [SerializeField]
    protected int numberUIObject;
    [SerializeField]
    protected float duration;
    [SerializeField]
    protected float xScaleSinusoid;
    [SerializeField]
    protected float yScaleSinusoid;
    [SerializeField]
    protected float powerPulsation;
    [SerializeField]
    protected float speed = 5f;
    public int Value { get; set; }
    public bool IsAppear { get; set; }
    protected SpriteRenderer spriteRenderer;
    protected TrailRenderer trailRenderer;
    protected Collider spriteCollider;

    public virtual void Init(Vector3 PointDrop)
    {
        isTaked = false;
        IsAppear = false;

        if (this.spriteRenderer == null)
        {
            this.spriteRenderer = this.GetComponent<SpriteRenderer>();
        }

        if (this.trailRenderer == null)
        {
            this.trailRenderer = this.GetComponent<TrailRenderer>();
        }

        if (this.spriteCollider == null)
        {
            this.spriteCollider = this.GetComponent<Collider>();
        }

        // The collider stays off until a subclass turns it on after landing.
        this.spriteCollider.enabled = false;

        this.StartCoroutine(Living());
    }

    public virtual void Init(Vector3 PointDrop, Client client)
    {
        this.isTaked = false;
        IsAppear = false;

        if (this.spriteRenderer == null)
        {
            this.spriteRenderer = this.GetComponent<SpriteRenderer>();
        }

        if (this.trailRenderer == null)
        {
            this.trailRenderer = this.GetComponent<TrailRenderer>();
        }

        if (spriteCollider == null)
        {
            spriteCollider = GetComponent<Collider>();
        }

        this.spriteCollider.enabled = false;

        this.StartCoroutine(Living());
    }

    public virtual void Init(Vector3 PointDrop, int Value)
    {
        this.isTaked = false;
        IsAppear = false;

        if (this.spriteRenderer == null)
        {
            this.spriteRenderer = this.GetComponent<SpriteRenderer>();
        }

        if (this.trailRenderer == null)
        {
            this.trailRenderer = this.GetComponent<TrailRenderer>();
        }

        if (this.spriteCollider == null)
        {
            this.spriteCollider = this.GetComponent<Collider>();
        }

        this.spriteCollider.enabled = false;

        this.StartCoroutine(Living());
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        // A drop is taken once it has appeared, or mid-flight if the level allows it. CoinObject's
        // Take still demands IsAppear.
        if (!this.IsAppear && !LocalSingletonBehaviour<LevelLoopManager>.I.CanDropTakedInFly)
        {
            return;
        }

        this.Take();
    }

    public virtual void StartMoveToPointDrop()
    {
    }

    public virtual void Take()
    {
        this.spriteCollider.enabled = false;
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("item_fly"), AudioManager.TypesAudioSource.Sfx, false);
        // Stops Living and any landing flight, so a drop being collected is not freed by its
        // lifetime timer.
        this.StopAllCoroutines();
        this.isTaked = true;
        this.gameObject.layer = 9;
    }

    public virtual IEnumerator MoveToPoint(Vector3 from, Vector3 to)
    {
        // Start and target are the same, so there is nothing to move.
        if (to.Equals(from))
        {
            yield break;
        }

        var fly_direction = (to - from);
        var distance = fly_direction.magnitude;
        fly_direction.Normalize();
        var direction = fly_direction;
        // The control point begins at the midpoint, then takes x from the start and z from the
        // target. From (0,0,0) to (10,0,10) this gives (0.0001,0,10.0001), so the path leaves
        // along z and curves toward x.
        var middle_pnt = from + (fly_direction * (distance / 2.0f));
        middle_pnt.x = from.x + 0.0001f;
        middle_pnt.z = to.z + 0.0001f;
        float curr_distance = 0.0f;

        var P = Vector3.zero;
        var point = Vector3.zero;

        while (true)
        {
            // Each frame's step has length speed*deltaTime, so t = curr_distance/distance reaches
            // 1 after distance/speed seconds. For example, distance 10 at speed 5 takes about 2 s.
            P = fly_direction * this.speed * Time.deltaTime;
            curr_distance += P.magnitude;
            point = Utils.GetBezier2Point(from, middle_pnt, to, curr_distance / distance);
            // Direction of this frame's actual movement, used for the arrival test.
            direction = point - this.transform.position;
            direction.Normalize();
            this.transform.position = point;

            var is_x = false;
            var is_z = false;

            // An axis counts as reached once this frame's movement has passed the target on it.
            // The loop ends only when both x and z are reached.
            if (((direction.x > 0 && point.x >= to.x) || (direction.x < 0 && point.x <= to.x)))
            {
                is_x = true;
            }

            if (((direction.z > 0 && point.z >= to.z) || (direction.z < 0 && point.z <= to.z)))
            {
                is_z = true;
            }

            if (is_x && is_z)
            {
                break;
            }

            yield return 0;
        }
    }

    public virtual IEnumerator Living()
    {
        // First half of the lifetime: no change.
        yield return new WaitForSeconds(this.duration * 0.5f);

        var durationTime = 0f;

        while (durationTime < this.duration * 0.5f)
        {
            durationTime += Time.deltaTime;
            // Each axis scales to 1 + powerPulsation*yScaleSinusoid*sin(xScaleSinusoid*time). With
            // power 0.1 and amplitude 1, the scale swings between 0.9 and 1.1.
            this.transform.localScale = Vector3.one + (Vector3.one * this.powerPulsation * this.GetSinusoid());
            yield return null;
        }

        // Expired without being taken: the drop is removed from the drop list and pooled.
        LocalSingletonBehaviour<EffectsManager>.I.RemoveMeFromDrop(this.gameObject);
        LocalSingletonBehaviour<ObjectPool>.I.FreeItem(this.gameObject);
    }

    public float GetSinusoid()
    {
        // Uses Time.time, so all drops with the same settings pulse in phase.
        return this.yScaleSinusoid * Mathf.Sin(this.xScaleSinusoid * Time.time);
    }
}
