/// <summary>
/// Distinguishes an ordinary order from a dessert order.
/// </summary>
public enum OrderType
{
    BaseOrder,
    Dessert
}
