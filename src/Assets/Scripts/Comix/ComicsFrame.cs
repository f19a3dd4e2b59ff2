/*
 * Plays one comics frame's animation, forward and fast or in reverse and slower. It also offers
 * coroutines that wait for playback to finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComicsFrame : MonoBehaviour
{
    [SerializeField] private string nameAnimation;
    public Animation animationComponent;
    private const float NORMAL_SPEED = 4f;
    private const float REVERSE_SPEED = -1.5f;

    /// <summary>
    /// Does nothing if there are no clips. A name with no matching state falls back to the default
    /// clip's name, which is kept for later calls. Forward play starts at 0 with speed 4, reverse
    /// play at the end with speed -1.5, and StopAll halts other clips.
    /// </summary>
    public void PlayAnimation(bool reverse = false)
    {
        if (animationComponent.GetClipCount().Equals(0))
        {
            return;
        }

        if (animationComponent[nameAnimation] == null)
        {
            nameAnimation = animationComponent.clip.name;
            Debug.Log(nameAnimation);
        }

        if (reverse)
        {
            animationComponent[nameAnimation].normalizedTime = 1f;
            animationComponent[nameAnimation].speed = REVERSE_SPEED;
            animationComponent.Play(nameAnimation, PlayMode.StopAll);
        }
        else
        {
            animationComponent[nameAnimation].normalizedTime = 0f;
            animationComponent[nameAnimation].speed = NORMAL_SPEED;
            animationComponent.Play(nameAnimation, PlayMode.StopAll);
        }
    }

    public IEnumerator WaitEndPlayAnyAnimation()
    {
        while (animationComponent.isPlaying)
        {
            yield return null;
        }
    }

    /// <summary>
    /// The parameter hides the field of the same name, so this waits on whatever name is passed in.
    /// </summary>
    public IEnumerator WaitEndPlayAnimation(string nameAnimation)
    {
        while (animationComponent.IsPlaying(nameAnimation))
        {
            yield return null;
        }
    }
}
