using UnityEngine;

// Plays its effect when its upgrade is bought.
public class EffectableObject : MonoBehaviour, IEffectableObject
{
    [SerializeField] private ParticleSystem effect;

    void IEffectableObject.PlayEffect()
    {
        effect.Play();
    }
}
