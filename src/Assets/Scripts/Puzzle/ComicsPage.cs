/*
 * Reveals a comic page frame by frame: each frame is activated, played with PlayAnimation(false)
 * and awaited, then the page pauses briefly or waits for player input before the next. ReversePage
 * plays every frame with PlayAnimation(true) at once and hides them all after every animation
 * stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComicsPage : MonoBehaviour
{
    public ComicsFrame[] Frames;
    private const float delayBetweenFrames = 0.2f;
    private const float startComicsDelay = 0.2f;
    /// <summary>
    /// Neither coroutine resets this, so PageWorker resumes where it stopped; after a full run it
    /// equals Frames.Length, and a repeat shows nothing until it is set back to 0.
    /// </summary>
    public int CurrentIndex;
    [SerializeField] private bool clickToContinue;

    public void Init()
    {
        for (int i = 0; i < Frames.Length; i++)
            Frames[i].gameObject.SetActive(false);
    }

    public IEnumerator PageWorker()
    {
        if (Frames == null || Frames.Length.Equals(0)) yield break;
        
        yield return new WaitForSeconds(startComicsDelay);
        
        while (CurrentIndex < Frames.Length)
        {
            Frames[CurrentIndex].gameObject.SetActive(true);
            Frames[CurrentIndex].PlayAnimation(false);
            yield return Frames[CurrentIndex].WaitEndPlayAnyAnimation();
            if(clickToContinue) yield return WaitContinue();
            else yield return new WaitForSeconds(delayBetweenFrames);

            CurrentIndex++;
        }
    }
    
    public IEnumerator ReversePage()
    {
        if (Frames == null || Frames.Length.Equals(0)) yield break;
        
        for (int i = 0; i < Frames.Length; i++) 
            Frames[i].PlayAnimation(true);
        
        yield return WaitEndAllAnimations();
        
        for (int i = 0; i < Frames.Length; i++) 
            Frames[i].gameObject.SetActive(false);
    }
    
    private bool AnyAnimationIsPlaying()
    {
        for (int i = 0; i < Frames.Length; i++)
            if (Frames[i].animationComponent.isPlaying)
                return true;
        return false;
    }

    private IEnumerator WaitEndAllAnimations()
    {
        while (AnyAnimationIsPlaying())
            yield return null;
    }

    private IEnumerator WaitContinue()
    {
        if (Application.isMobilePlatform)
        {
            // A touch that is still held keeps touchCount above zero, so holding the screen
            // advances frame after frame, unlike anyKeyDown below, which is true only in the frame
            // a key is pressed.
            while (Input.touchCount.Equals(0)) 
                yield return null;
            yield break;
        }
        while (!Input.anyKeyDown)
            yield return null;
    }
}
