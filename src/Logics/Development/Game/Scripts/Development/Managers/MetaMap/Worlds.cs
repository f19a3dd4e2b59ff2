/// <summary>
/// Four worlds numbered 1 through 4, where World01 is 1.
/// </summary>
public enum Worlds
{
    World01 = 1,
    World02,
    World03,
    World04
}
