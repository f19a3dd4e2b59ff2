/// <summary>
/// Something that plays its effect when PlayEffect is called.
/// </summary>
public interface IEffectableObject
{
    void PlayEffect();
}
