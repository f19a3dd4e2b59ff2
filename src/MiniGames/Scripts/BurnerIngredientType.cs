/// <summary>
/// Holds one member, raw, whose underlying value is 0.
/// </summary>
public enum BurnerIngredientType
{
    raw
}
