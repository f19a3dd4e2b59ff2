/// <summary>
/// Holds the settings for pointing a tutorial arrow at a named object: the object name, an arrow
/// offset and a side. Each constructor sets only the fields it takes, and the others keep their
/// defaults, 0 and the enum's zero value.
/// </summary>
public class DataTutorialArrow
{
    public string NameObject;
    public float OffsetArrow;
    public SidesTutorialArrow SideArrow;

    public DataTutorialArrow(string nameObject)
    {
        NameObject = nameObject;
    }

    public DataTutorialArrow(string nameObject, float offsetArrow)
    {
        NameObject = nameObject;
        OffsetArrow = offsetArrow;
    }

    public DataTutorialArrow(string nameObject, SidesTutorialArrow sideArrow)
    {
        NameObject = nameObject;
        SideArrow = sideArrow;
    }

    public DataTutorialArrow(string nameObject, float offsetArrow, SidesTutorialArrow sideArrow)
    {
        NameObject = nameObject;
        OffsetArrow = offsetArrow;
        SideArrow = sideArrow;
    }
}
