/*
 * Runs the level-start sequence as a coroutine that decides whether a tutorial implementation is
 * launched, and lets StopSiren cut that sequence short. It works through other singletons
 * (UserData, LevelInitManager, TutorialManager, LevelLoopManager and the window manager), and it
 * broadcasts "SetActiveAllObjects" through NotificationCenter to switch scene objects off and on.
 * SirenEnd is shared between the two paths: DoInit resets it at the start and sets it on every
 * exit, and StopSiren returns immediately once it is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SirenUpgradesManager : LocalSingletonBehaviour<SirenUpgradesManager>
    {
        [SerializeField]
        private StandController breadStand;
        [SerializeField]
        private BarController bar;
        [SerializeField]
        private ClientTable table01;
        [SerializeField]
        private ClientTable table02;
        [SerializeField]
        private ClientTable table03;
        [SerializeField]
        private ClientTable table04;
        [SerializeField]
        private ClientTable table05;
        [SerializeField]
        private FruitbinController fruitbin1;
        [SerializeField]
        private FruitbinController fruitbin2;
        [SerializeField]
        private FruitbinController fruitbin3;
        [SerializeField]
        private StandController saucesStand;

    private List<string> objectsNoSkip = new List<string>() {"Fruitbin1", "Fruitbin2", "Fruitbin3"};

    public bool SirenEnd;


        public IEnumerator DoInit()
        {
            // Reset first so that StopSiren can act while the sequence runs.
            SirenEnd = false;

        // When the tutorial-turn state is on, the whole sequence is skipped and nothing is
        // disabled.
        if (GlobalSingletonBehaviour<UserData>.I.GetTutorialTurnState())
        {
            SirenEnd = true;


            yield break;
        }


        // Levels 1, 21 and 41 launch the tutorial implementation directly, without toggling scene
        // objects or LevelLoopManager flags.
        if (LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number ==1 || LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number == 21 || LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel.Number == 41)
        {
            LocalSingletonBehaviour<TutorialManager>.I.LaunchTutorialImplementation();
            SirenEnd = true;
            yield break;
        }
        LocalSingletonBehaviour<TutorialManager>.I.TutorialButton.SetActive(true);

        //* Сперва отключим все на сцене
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);



        //* и на какое-то время отключим весь функционал
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;



        //* Разрешим взаимодействие с игрой
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
        // Restores the same flags and objects that StopSiren restores.
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
            NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", true);
            LocalSingletonBehaviour<TutorialManager>.I.TutorialButton.SetActive(false);
            LocalSingletonBehaviour<TutorialManager>.I.LaunchTutorialImplementation();
        SirenEnd=true;
    }

        /// Позволяет найти стол нужного типа из словаря столов
        private Table GetTable(int index, List<Table> tables)
        {
            
                // Linear search that returns the first table whose Number equals index, or null
                // when the list is empty or nothing matches.
                int count = tables.Count;
                for (int i = 0; i < count; i++)
                {
                    if (tables[i].Number.Equals(index))
                    {
                        return tables[i];
                    }
                }
            
            return null;
        }

        /// Завершает сирену по соответствующей кнопке
        void Update()
        {
            // Polled every frame: pressing Z ends the sequence early through StopSiren.
            if (Input.GetKeyDown(KeyCode.Z))
            {
                StopSiren();
            }
        }

        /// Заканчивает сирену

        public void StopSiren()
        {
            if (SirenEnd)
                return;
                        
            // Stops coroutines started on this behaviour, which includes DoInit when it was
            // started here.
            StopAllCoroutines();
            // The hint panel is closed and the arrow reset only when the panel is not already
            // closing, so a second close request is not sent.
            if (!LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsClosing("PanelHint"))
            {
                LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelHint", false, true);
                
                LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
                
                
            }
            LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
            LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
            NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", true);
        }
    }
