/// <summary>
/// Declares no members, so it only marks the classes that implement it.
/// </summary>
public interface IClientController
{
}
