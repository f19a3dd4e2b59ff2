/*
 * Lets other code reach the icon sets assigned in the inspector through the static I, set in
 * Awake; GetSpritesByKey returns the first set whose Key matches, or null for an unknown key.
 */
using System;
using UnityEngine;

// The colour variants of an upgrade's icon, by upgrade key.
public class ColoredIcons : MonoBehaviour
{
    [Serializable]
    public class IconsByKey
    {
        public string Key;
        public Sprite[] Sprites;
    }

    public static ColoredIcons I { get; private set; }

    [SerializeField] private IconsByKey[] icons;

    private void Awake()
    {
        I = this;
    }

    public Sprite[] GetSpritesByKey(string key)
    {
        for (int i = 0; i < icons.Length; i++)
        {
            if (icons[i].Key == key)
                return icons[i].Sprites;
        }

        return null;
    }
}
