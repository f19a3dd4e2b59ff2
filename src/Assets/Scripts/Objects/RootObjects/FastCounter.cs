using UnityEngine;

// Shows its first children, as many as set.
public class FastCounter : MonoBehaviour
{
    public int count { get; private set; }

    /// <summary>
    /// n = 2 with five children shows two and hides three; n &lt;= 0 hides all, and count keeps n
    /// as given.
    /// </summary>
    public void Set(int n)
    {
        count = n;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i < n);
        }
    }
}
