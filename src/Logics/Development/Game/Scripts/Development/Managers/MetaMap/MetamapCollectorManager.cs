/*
 * Slides a level map panel into view when the object is enabled and out again when closed.
 * OnEnable collects the UILevelButton children once. OpenMetaMap then numbers each button, unlocks
 * buttons in order while the previous existing level is passed, and lerps the panel to the origin
 * over timer seconds before selecting the last unlocked button. Close_Coll_MetaMap stops the
 * opening, empties the trigger button's listeners and slides the panel down. When the slide ends,
 * it hides the panel and re-attaches OpenCollectorMap.
 */
using System.Collections;
using System.Collections.Generic;
using Cyvatix.Core;
using Cyvatix.Audio;
using UnityEngine;
using UnityEngine.UI;

public class MetamapCollectorManager : MonoBehaviour
{
    [Header("Время выезжание окна")]
    [SerializeField] private float timer = .5f;
    [SerializeField] private RectTransform metaMap;
    private List<UILevelButton> coll_levels;
    private MetaMapManager metaMapManager;
    private Coroutine temp_openMetaMap;
    /// <summary>
    /// Slide progress, time divided by timer, shared by both coroutines. The last frame can push it
    /// past 1, which Vector2.Lerp clamps.
    /// </summary>
    private float normalize;
    
    private void Awake()
    {
        coll_levels = new List<UILevelButton>();
        metaMapManager = FindObjectOfType<MetaMapManager>();        
    }
    private void OnEnable()
    {
        // Buttons are gathered only on the first enable. Their hierarchy order gives the slot
        // index passed to LevelExist.
        if(coll_levels.Count == 0)
        {
            coll_levels.AddRange(metaMap.GetComponentsInChildren<UILevelButton>());
        }
        temp_openMetaMap = StartCoroutine(OpenMetaMap());
    }
    private IEnumerator OpenMetaMap()
    {
        UILevelButton tempUILevelBut = null;
        DumpLevel[] dump = GlobalSingletonBehaviour<UserData>.I.LoadedDumps;
        // Example: with the first two levels passed and the third not, buttons one to three are
        // enabled and the third one is selected at the end.
        bool checkLevelsInWorld = true;
        for(int i = 0; i < coll_levels.Count; i++)
        {
            if(coll_levels[i].LevelExist(i, coll_levels[i].CurrentWorld))
            {
                coll_levels[i].Init(checkLevelsInWorld, metaMapManager.GetDump(coll_levels[i].numberLevel, dump));   
                if(checkLevelsInWorld == true)
                {
                    tempUILevelBut = coll_levels[i];
                }
                checkLevelsInWorld = coll_levels[i].levelInfo.IsPassed();
            }
        }
        
        float time = 0f;
        Vector2 tempLocalPos = metaMap.localPosition;        
        // Example: with timer at 0.5 and 60 frames per second, the slide takes about 30 frames.
        while(time < timer)
        {
            time += Time.deltaTime;
            normalize = time / timer;
            metaMap.localPosition = Vector2.Lerp(tempLocalPos, new Vector2(0, 0), normalize);
            yield return null;
        }
        if(tempUILevelBut != null)
            tempUILevelBut.SendSetSelection();
    }
    public void Close_Coll_MetaMap(Button coll_butt, MetaMapManager metaMapManager)
    {
        // temp_openMetaMap is set in OnEnable. Removing every listener makes clicks on coll_butt
        // do nothing while the panel slides away.
        StopCoroutine(temp_openMetaMap);
        coll_butt.onClick.RemoveAllListeners();
        StartCoroutine(DelayClose_MetaMap(coll_butt, metaMapManager));
    }
    private IEnumerator DelayClose_MetaMap(Button coll_butt, MetaMapManager metaMapManager)
    {
        float time = 0f;
        Vector2 tempLocalPos = metaMap.localPosition;   
        bool isSelect = false;
        while(time < timer)
        {
            time += Time.deltaTime;
            normalize = time / timer;
            metaMap.localPosition = Vector2.Lerp(tempLocalPos, new Vector2(0, -2000), normalize);
            // Halfway down, the selection is handed back to MetaMapManager once.
            if(normalize > 0.5f && isSelect == false)
            {
                metaMapManager.SetSelectionTemp(GlobalSingletonBehaviour<UserData>.I.LoadedDumps);
                isSelect = true;
            }
            yield return null;
        }
        // Deactivating means the next enable runs OnEnable again and replays the opening slide.
        gameObject.SetActive(false);
        coll_butt.onClick.AddListener(metaMapManager.OpenCollectorMap);    
    }

}
