/*
 * Clickable firework whose bar refills over time and can be fired only when full. Init must run
 * after Cooldown is set: it makes Cooldown the bar maximum, places a progress bar from
 * UIManagerGame at pointBar, fills the bar and starts Worker. Worker adds Time.deltaTime each
 * frame, so a refill takes Cooldown seconds. Every write to CurrentAmountBar clamps the value, may
 * post OnFireworkFilled, and refreshes the UI through UpdateBar. A click on a full bar runs
 * UseFirework, which empties the bar, spawns a spark, lowers the level music and plays the working
 * animation for 4.5 seconds.
 */
using System.Collections;
using Cyvatix.Audio;
using Cyvatix.Core;
using UnityEngine;
using UnityEngine.UI;

public class FireworkObject : InteractiveObject
{
    /// <summary>
    /// Seconds needed to refill; Init copies it into MaxAmountBar.
    /// </summary>
    public int Cooldown { get; set; }
    [SerializeField]
    private float currentAmountBar;
    public float CurrentAmountBar
    {
        get
        {
            return currentAmountBar;
        }
        set
        {
            // Clamped to 0..MaxAmountBar; with a maximum of 30, a write of 31 stores 30.
            currentAmountBar = Mathf.Clamp(value, 0, this.MaxAmountBar);
            // Exact comparison: this posts whenever a write lands on the maximum, including the
            // fill done in Init.
            if (currentAmountBar.Equals(this.MaxAmountBar))
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "OnFireworkFilled");
            }
            UpdateBar();
        }
    }
    private GameObject _musicEffect;
    public float MaxAmountBar;
    [SerializeField]
    private Image filImage;
    [SerializeField]
    private GameObject effectFilled;
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private Sprite emptyFirework;
    [SerializeField]
    private Sprite fullFirework;
    [SerializeField]
    private GameObject pointBar;
    private AchievmentInfo achievmentInfo;
    /// <summary>
    /// Limits the ready sound and effect to once per fill; it is cleared whenever the bar drops
    /// below full.
    /// </summary>
    public bool alreadyFilled;
    /// <summary>
    /// True only inside Init, so the fill done there stays silent.
    /// </summary>
    private bool initing;

    private Coroutine _working;

    protected override void Awake()
    {
        base.Awake();
        achievmentInfo = new AchievmentInfo("usefirework", 1, false, 1);
        pointerVericalOffset = new Vector3(0, 0, 80);
    }

    public void Init()
    {
        initing = true;
        // The maximum is set before CurrentAmountBar so the clamp uses the new value.
        this.MaxAmountBar = this.Cooldown;
        // Stops any earlier Worker, so calling Init again does not start a second refill loop.
        this.StopAllCoroutines();

        var progressBar = LocalSingletonBehaviour<UIManagerGame>.I.GetFireworkProgressBar().GetComponent<Image>();
        progressBar.transform.position = this.transform.position;
        // Reparented to the UI canvas while keeping its world position.
        progressBar.transform.SetParent(LocalSingletonBehaviour<EffectsManager>.I.CanvasUI.transform, true);
        progressBar.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        progressBar.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        // Placed at pointBar's x and z, with y fixed at 1.
        progressBar.transform.position = new Vector3(pointBar.transform.position.x, 1, pointBar.transform.position.z);
        progressBar.transform.localRotation = Quaternion.identity;
        progressBar.transform.localScale = Vector3.one;
        progressBar.gameObject.SetActive(true);
        // As the first sibling it is drawn behind the canvas's later children.
        progressBar.transform.SetAsFirstSibling();

        // The fill image is the bar's first child.
        this.filImage = progressBar.transform.GetChild(0).GetComponent<Image>();
        // Starts full. initing suppresses the sound, but the filled effect and the Ready trigger
        // still apply.
        this.CurrentAmountBar = this.MaxAmountBar;
        if (anim)
        {
            anim.SetTrigger("Ready");
        }
        StartCoroutine(Worker());
        initing = false;
    }

    protected override IEnumerator Processing()
    {
        if (!this.CanClick)
        {
            CleanAllPointers();
            yield break;
        }

        // Fires only when the bar is full; otherwise a click just clears the pointer.
        if (Mathf.Approximately(this.CurrentAmountBar, this.MaxAmountBar))
        {
            this.UseFirework();
        }

        yield return null;

        CleanPointer();
    }

    protected IEnumerator Worker()
    {
        while (true)
        {
            // Refills while below the maximum. The outer loop keeps the coroutine alive so it
            // refills again after each use.
            while (this.CurrentAmountBar < this.MaxAmountBar)
            {
                this.CurrentAmountBar += Time.deltaTime;
                yield return null;
            }

            yield return null;
        }
    }

    private void UseFirework()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", achievmentInfo);
        NotificationCenter.DefaultCenter().PostNotification(this, "FireworkTask", 1);
        // Emptying the bar runs UpdateBar's else branch, which clears alreadyFilled and hides the
        // filled effect.
        this.CurrentAmountBar = 0f;

        // Pool item 3 is placed at a fixed offset from the firework.
        var spark = LocalSingletonBehaviour<ObjectPool>.I.GetItem(3);
        spark.transform.position = this.transform.position + new Vector3(60f, 0.009f, 70f);

        var stringCurrentWorld = LocalSingletonBehaviour<LevelInitManager>.I.currentWorld.ToString().ToLower();
        var levelMusic = LocalSingletonBehaviour<ResourcesManager>.I.GetMusic(stringCurrentWorld);
        // Multiplies the current volume, for example 1.0 to 0.3; each further use multiplies
        // again.
        SingletonGlobal<AudioManager>.Instance.GetAudioSource(levelMusic).volume *= 0.3f;

        // The tips value comes from artifact config "firework_{n}" property "tips", where n is the
        // user's "firework" artifact.
        spark.GetComponent<SparkObject>().Init(System.Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue(string.Format("firework_{0}", GlobalSingletonBehaviour<UserData>.I.GetArtifact("firework")), "tips")));

        _working = StartCoroutine(FireworkUsed());
    }

    private IEnumerator FireworkUsed()
    {
        if (anim)
        {
            anim.SetBool("Working", true);
        }

        // The "Working" animator flag stays on for 4.5 seconds.
        yield return new WaitForSeconds(4.5f);

        if (anim)
        {
            anim.SetBool("Working", false);
        }
        StopCoroutine(_working);
    }

    private void UpdateBar()
    {
        // Approximate comparison, unlike the setter's exact check.
        if (Mathf.Approximately(this.CurrentAmountBar, this.MaxAmountBar))
        {
            // The sound and music effect play only on the first update that finds the bar full,
            // and never during Init.
            if (!alreadyFilled && !initing)
            {
                SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("firework_ready"), AudioManager.TypesAudioSource.Sfx, false);
                alreadyFilled = true;
                // The music effect comes from pool item 9 the first time and is reused after that.
                if (_musicEffect == null)
                {
                    _musicEffect = LocalSingletonBehaviour<ObjectPool>.I.GetItem(9);
                    _musicEffect.transform.position = pointBar.transform.position;
                }
                _musicEffect.GetComponent<MusicReadyEffect>().PlayEffect();
            }
            this.effectFilled.SetActive(true);
            if (anim)
            {
                anim.SetTrigger("Ready");
            }
        }
        else
        {
            alreadyFilled = false;
            this.effectFilled.SetActive(false);
        }

        // Fill ratio, for example 15 of 30 gives 0.5.
        this.filImage.fillAmount = this.CurrentAmountBar / this.MaxAmountBar;
    }
}
