/// <summary>
/// Takes an additional cost value through SetAdditionalCost.
/// </summary>
public interface IDispenserObject
{
    void SetAdditionalCost(int value);
}
