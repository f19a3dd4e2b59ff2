/*
 * Runs a comics scene. Start initialises the pages and launches Worker, which switches to comics
 * music and plays the pages in order, waiting for a button click between them before reversing the
 * page. After the last page the button is marked as the end, so its click calls ContinueComix.
 * That stops the comics music and loads either the shop or a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComicsManager : LocalSingletonBehaviour<ComicsManager>
{
    [SerializeField] private ComicsPage[] pages;
    [SerializeField] private bool autoTrasitionPage;
    [SerializeField] private ComicsButton button;
    private int currentIndex;

    private void Start()
    {
        for (var i = 0; i < pages.Length; i++)
        {
            pages[i].Init();
        }

        StartCoroutine(Worker());
    }

    IEnumerator Worker()
    {
        // With no pages, nothing else runs: the music is untouched and the button never appears.
        if (pages == null || pages.Length.Equals(0))
        {
            yield break;
        }


        StopGameMusic();
        // The comics track is started only when it is not already playing, so a track that is
        // running is not restarted.
        if (!(Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.IsPlaying(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("comics"))))

        {
      
            Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("comics"), Cyvatix.Audio.AudioManager.TypesAudioSource.Music,true);
           
        }

        while (currentIndex < pages.Length)
        {
            // Init clears any earlier click, and hiding the button blocks clicks while the page
            // animates.
            button.Init();
            button.gameObject.SetActive(false);
            yield return pages[currentIndex].PageWorker();
            // On the last page Worker returns without waiting. The button stays visible with IsEnd
            // set, and its Click takes over.
            if (currentIndex + 1 == pages.Length)
            {
                button.gameObject.SetActive(true);
                button.IsEnd = true;
            }
            else
            {
                button.gameObject.SetActive(true);

                if (autoTrasitionPage)
                {
                    yield return button.WaitClick();
                }
                else
                {
                    yield return button.WaitClick();
                }

                button.gameObject.SetActive(false);
                yield return pages[currentIndex].ReversePage();
            }

            currentIndex++;
        }
    }

    /// <summary>
    /// Stopping the coroutines first keeps Worker from driving pages any further.
    /// </summary>
    public void SkipComics()
    {
        StopAllCoroutines();
        ContinueComix();
    }

    public void ContinueComix()
    {
        Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("comics"), 0.0f);
        // A TargetScene of -1, the default, returns to the shop with TargetLevel; any other value
        // is passed to LoadScene.
        if (TargetScene.Equals(-1))
        {
            GlobalSingletonBehaviour<TransitionManager>.I.LoadShop(TargetLevel);
            return;
        }

        GlobalSingletonBehaviour<TransitionManager>.I.LoadScene(TargetScene);
    }

    /// <summary>
    /// Stops the seven world and collector tracks before the comics music starts.
    /// </summary>
    private void StopGameMusic()
    {
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world01"), 0.0f);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world02"), 0.0f);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world03"), 0.0f);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("world04"), 0.0f);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("CollectorWorld01"), 0.0f);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("CollectorWorld02"), 0.0f);
		Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetMusic("CollectorWorld03"), 0.0f);
    }

    [SerializeField] private int TargetScene = -1;
    [SerializeField] private int TargetLevel = -1;
}
