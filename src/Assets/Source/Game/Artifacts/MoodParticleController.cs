/*
 * Shows a one-shot mood particle burst: MoodUp or MoodDown points the object along the X axis,
 * then ChangeMood sets the renderer material and start values, and sets color, size and force over
 * lifetime before calling Play. The particle fades from full to zero alpha, grows as it lives, and
 * for MoodUp is pushed along local Z. CheckInit runs first in each configuring method, so the
 * calls also work before Awake has cached the components.
 */
using UnityEngine;

public class MoodParticleController : MonoBehaviour
{
    private ParticleSystem moodParticleSystem;
    private ParticleSystemRenderer particleRenderer;
    ParticleSystem.ColorOverLifetimeModule colorLifeTimeModule;
    private Gradient gradient;

    private ParticleSystem.SizeOverLifetimeModule sizeLifeTimeModule;
    private AnimationCurve sizeCurve;

    private ParticleSystem.ForceOverLifetimeModule forceLifeTimeModule;
    private AnimationCurve forceCurve;

    [SerializeField] private Material moodDownMaterial;
    [SerializeField] private Material moodUpMaterial;

    protected void Awake()
    {
        InitOnAwake();
    }
    private void InitOnAwake()
    {
        moodParticleSystem = GetComponent<ParticleSystem>();
        particleRenderer = GetComponent<ParticleSystemRenderer>();
    }

    private void SetColorOverLifetime()
    {
        CheckInit();

        // Unity module structs are handles into the particle system, so setting enabled and color
        // on this copy changes the live system.
        colorLifeTimeModule = moodParticleSystem.colorOverLifetime;
        colorLifeTimeModule.enabled = true;
        gradient = new Gradient();
        // Alpha key 1 at time 0 and alpha key 0 at time 1 give a linear fade across each
        // particle's lifetime.
        gradient.alphaKeys = new GradientAlphaKey[2] { new GradientAlphaKey(1.0f, 0.0f), new GradientAlphaKey(0.0f, 1.0f) };
        colorLifeTimeModule.color = new ParticleSystem.MinMaxGradient(gradient);
    }
    private void SetSizeOverLifetime()
    {
        CheckInit();

        sizeLifeTimeModule = moodParticleSystem.sizeOverLifetime;
        sizeLifeTimeModule.enabled = true;
        sizeCurve = new AnimationCurve();
        sizeCurve.AddKey(0.0f, 0.5f);
        sizeCurve.AddKey(1.0f, 2.0f);
        // The 1.2 multiplier scales the 0.5 to 2.0 curve, so size goes from 0.6 to 2.4 times the
        // start size over the lifetime.
        sizeLifeTimeModule.size = new ParticleSystem.MinMaxCurve(1.2f, sizeCurve);
    }
    private void SetForceOverLifetime(float force)
    {
        CheckInit();

        forceLifeTimeModule = moodParticleSystem.forceOverLifetime;
        forceLifeTimeModule.enabled = true;
        forceCurve = new AnimationCurve();
        forceCurve.AddKey(0.0f, 0.0f);
        forceCurve.AddKey(1.0f, force);
        // Force on Z is 1.5 times a curve that goes from 0 to force, so MoodUp's -150 ends at -225
        // and MoodDown's 0 adds no push.
        forceLifeTimeModule.z = new ParticleSystem.MinMaxCurve(1.5f, forceCurve);
    }
    private void ChangeMood(Material material, float force)
    {
        CheckInit();

        particleRenderer.material = material;
        moodParticleSystem.startDelay = 0.1f;
        moodParticleSystem.startLifetime = 1.5f;
        moodParticleSystem.startSpeed = 50;
        moodParticleSystem.startSize = 50;
        // At most one particle is alive at a time, so each mood change shows a single large
        // sprite.
        moodParticleSystem.maxParticles = 1;

        SetColorOverLifetime();
        SetSizeOverLifetime();
        SetForceOverLifetime(force);

        moodParticleSystem.Play();
    }
    public void MoodDown()
    {
        // MoodDown turns the emitter 90 degrees about X and MoodUp turns it -90, so the two moods
        // emit in opposite directions.
        transform.localRotation = Quaternion.Euler(90, 0, 0);
        ChangeMood(moodDownMaterial, 0);
    }
    public void MoodUp()
    {
        transform.localRotation = Quaternion.Euler(-90, 0, 0);
        ChangeMood(moodUpMaterial, -150);
    }

    /// <summary>
    /// Each component is fetched only if its field is still null, so the first call caches them and
    /// later calls reuse them.
    /// </summary>
    private void CheckInit()
    {
        if (moodParticleSystem == null)
        {
            moodParticleSystem = GetComponent<ParticleSystem>();
        }
        if (particleRenderer == null)
        {
            particleRenderer = GetComponent<ParticleSystemRenderer>();
        }
    }
}
