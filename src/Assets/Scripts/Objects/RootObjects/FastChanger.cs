using UnityEngine;

// Shows one of its children, by 0-based index.
public class FastChanger : MonoBehaviour
{
    public void Set(int index)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == index);
        }
    }

    public void Hide()
    {
        Set(-1);
    }
}
