// Left..Bot are 0..3: a random side is cast from Random.Range(0, 4).
public enum SidesTutorialArrow
{
    Left,
    Right,
    Top,
    Bot,
    LeftBot,
    None
}
