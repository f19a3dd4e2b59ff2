/*
 * The comics sequence waits on this button. WaitClick polls each frame until Click sets Clicked,
 * then resets it. When IsEnd is set, Click ends the comics instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComicsButton : MonoBehaviour
{
    public bool IsEnd = false;

    public bool Clicked { get; set; }

    public void Init()
    {
        Clicked = false;
    }

    public void Click()
    {
        if (IsEnd)
        {
            LocalSingletonBehaviour<ComicsManager>.I.ContinueComix();
            return;
        }

        Clicked = true;
    }

    public IEnumerator WaitClick()
    {
        while (!Clicked)
        {
            yield return null;
        }

        Clicked = false;
    }
}
