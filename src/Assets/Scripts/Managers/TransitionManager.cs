/*
 * Handles scene navigation: it maps level numbers to worlds and scenes, loads scenes either
 * directly or through the loader scene, and reports which world the active scene belongs to.
 * Before the loader scene is loaded, the real destination is stored on this singleton as
 * TargetLevel, TargetSceneId or TargetSceneName. The level ranges are fixed: 1–20 are world 1,
 * 21–40 world 2, 41–60 world 3 and 61–70 world 4. It also merges saved upgrade levels with
 * level-provided ones by keeping the larger value for each key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TransitionManager : GlobalSingletonBehaviour<TransitionManager>
    {

        public int TargetLevel { get; set; } //Задаём, на какой уровень мы должны попасть. Уровень будет установлен в сцене загрузки. Т.е. мы должны перед тем как уйти на сцену лоадера - задать уровень, на 
        //который идём. Этот уровень сбрасывается в ноль после применения на сцене LevelInitManager. То есть можно проверять.

        public float TargetTimeMinigame { get; set; }

        /// <summary>
        /// Build indices passed to SceneManager and compared with GetIDCurrentScene, so they must
        /// match the scene order in the build settings.
        /// </summary>
        public const int idSceneMainMenu = 1;
        public const int idSceneMetaMap = 2;
        public const int idSceneShopWorld01 = 3;
        public const int idSceneGameWorld01 = 4;
        public const int idSceneShopWorld02 = 5;
        public const int idSceneGameWorld02 = 6;
        public const int idSceneShopWorld03 = 7;
        public const int idSceneGameWorld03 = 8;
        /// <summary>
        /// Treated as a game scene by CurrentSceneIsGame and as world 4 by GetCurrentSceneWorld.
        /// </summary>
        public const int idColl_Word = 9;

        public const int idSceneTrophyScreen = 10;
        public const int idSceneLoader = 11;
        public const int idSceneConcepts = 12;
        public const int idSceneSoundtrack = 13;
        public const int idSceneComics1 = 14;
        public const int idSceneComics2 = 15;
        public const int idSceneComics3 = 16;
        public const int idSceneComics4 = 17;
        public const int idSceneComics5 = 18;
        public const int idSceneComics6 = 19;
        public const int idSceneComics7 = 20;
        public const int idSceneComics8 = 21;
        public const int idSceneComics9 = 22;
        public const int idSceneComics10 = 23;
        public const int idSceneGuides = 24;

        /// <summary>
        /// Set only by the integer LoadScene overload when the loader is used; the string overload
        /// sets TargetSceneName instead.
        /// </summary>
        public int TargetSceneId
        {
            get { return _targetSceneID; }
            set { _targetSceneID = value; }
        }

        /// <summary>
        /// The integer LoadScene overload clears this to empty on both of its paths, and the string
        /// overload sets it when the loader is used.
        /// </summary>
        public string TargetSceneName { get; set; }

        public bool MustOpenDemoWindow { get; set; }

        private int _targetSceneID;



        /// <summary>
        /// Gets the ID of the Current Scene
        /// </summary>
        /// <returns>The index of the current scene.</returns>
        public int GetIDCurrentScene()
        {
            // Build index of the active scene, which the other methods compare with the id
            // constants.
            return SceneManager.GetActiveScene().buildIndex;
        }

        public string GetCurrentSceneName() {
            return SceneManager.GetActiveScene().name;
        }

        public void LoadShop(int numberLevel, bool showComics = true, int previously = 0)
        {
            if (showComics)
            {
                TargetLevel = numberLevel;
                // Only these levels open a comic first, with TargetLevel already set. For example,
                // level 21 loads comic 5, and level 22 falls through to GoShop.
                switch (numberLevel)
                {
                    case 1:
                        LoadComics(1);
                        return;
                    case 7:
                        LoadComics(2);
                        return;
                    case 9:
                        LoadComics(3);
                        return;
                    case 21:
                        LoadComics(5);
                        return;
                    case 41:
                        LoadComics(7);
                        return;
                    case 61:
                        LoadComics(9);
                        return;
                }
            }

            GoShop(numberLevel);
        }



        /// <summary>
        /// In order to load on shop screen of given Level.
        /// </summary>
        /// <param name="numberLevel">The level number shown in the Shop.</param>
        public void GoShop(int numberLevel)
        {
            TargetLevel = numberLevel;
            // Tutorial levels 1, 21 and 41, and any number below 2 (including 0 and negatives),
            // skip the shop and go to LoadLevel. For numbers under 1, LoadLevel only sets
            // TargetLevel.
            if (numberLevel < 2 || numberLevel.Equals(21) || numberLevel.Equals(41)) {// если это тутор уровень, то грузим сам уровень
                LoadLevel(numberLevel);
            } else if (numberLevel >= 1 && numberLevel <= 20){
                LoadScene(idSceneShopWorld01, true);
            }else if (numberLevel >= 21 && numberLevel <= 40){
                LoadScene(idSceneShopWorld02, true);
            }else if (numberLevel >= 41 && numberLevel <= 60){
                LoadScene(idSceneShopWorld03, true);
            }else if (numberLevel >= 61 && numberLevel <= 70){
                LoadScene(idColl_Word, true);
            }
        }

        /// <summary>
        /// Only worlds 1–3 have game scenes here: level 65 sets TargetLevel but loads nothing.
        /// </summary>
        public void LoadLevel(int numberLevel) {
            TargetLevel = numberLevel;
            if (numberLevel >= 1 && numberLevel <= 20) {
                LoadScene(idSceneGameWorld01, true);
            } else if (numberLevel >= 21 && numberLevel <= 40) {
                LoadScene(idSceneGameWorld02, true);
            } else if (numberLevel >= 41 && numberLevel <= 60) {
                LoadScene(idSceneGameWorld03, true);
            }
        }


        public void LoadMetaMap(bool loaderEnabled = true)
        {
            LoadScene(idSceneMetaMap, loaderEnabled);
        }

        public void LoadMainMenu(bool loaderEnabled = true)
        {
            LoadScene(idSceneMainMenu, loaderEnabled);
        }

        public void LoadTrophyScreen()
        {
            LoadScene(idSceneTrophyScreen, false);
        }

        public void LoadConceptsScreen(bool loaderEnabled = true)
        {
            LoadScene(idSceneConcepts, loaderEnabled);
        }

        public void LoadSoundtrackScreen(bool loaderEnabled = true)
        {
            LoadScene(idSceneSoundtrack, loaderEnabled);
        }

        public void LoadGuidesScreen()
        {
            LoadScene(idSceneGuides, true);
        }

        /// <summary>
        /// With the loader enabled, the real target goes into TargetSceneId and the loader scene is
        /// loaded asynchronously instead. Otherwise the requested scene loads directly.
        /// </summary>
        public void LoadScene (int idScene, bool loaderEnabled = true)
        {
            TargetSceneName = "";

            if (loaderEnabled)
            {
                TargetSceneId = idScene;
                SceneManager.LoadSceneAsync(idSceneLoader);
            }
            else
            {
                SceneManager.LoadSceneAsync(idScene);
            }
        }


        public void LoadScene(string sceneName, bool loaderEnabled = true)
        {
            // Same routing by name. TargetSceneName is set only when the loader is used and is
            // left as it was on the direct path.
            if (loaderEnabled)
            {
                TargetSceneName = sceneName;
                SceneManager.LoadSceneAsync(idSceneLoader);
            }
            else
            {
                SceneManager.LoadSceneAsync(sceneName);
            }
        }

        public void LoadComics (int numberComics = -1)
        {
            // Only values 1–10 map to comic scenes; the default of -1, or any other value, returns
            // without loading.
            switch (numberComics)
            {
                case 1: LoadScene(idSceneComics1, true); break;
                case 2: LoadScene(idSceneComics2, true); break;
                case 3: LoadScene(idSceneComics3, true); break;
                case 4: LoadScene(idSceneComics4, true); break;
                case 5: LoadScene(idSceneComics5, true); break;
                case 6: LoadScene(idSceneComics6, true); break;
                case 7: LoadScene(idSceneComics7, true); break;
                case 8: LoadScene(idSceneComics8, true); break;
                case 9: LoadScene(idSceneComics9, true); break;
                case 10: LoadScene(idSceneComics10, true); break;
                default: return;
            }
        }

		/// <summary>
		/// True for the three world game scenes and idColl_Word; the shop, menu, loader and other
		/// scenes give false.
		/// </summary>
		public bool CurrentSceneIsGame(){
            if (GetIDCurrentScene().Equals(idSceneGameWorld01))
                return true;
            if (GetIDCurrentScene().Equals(idSceneGameWorld02))
                return true;
            if (GetIDCurrentScene().Equals(idSceneGameWorld03))
                return true;
            if (GetIDCurrentScene().Equals(idColl_Word))
                return true;
            return false;
		}

        /// <summary>
        /// Uses the same ranges as GoShop: level 45 gives 3, and level 0 or 71 gives 0.
        /// </summary>
        public int GetWorldNum(int numberLevel)
        {
            if (numberLevel >= 1 && numberLevel <= 20)
            {
                return 1;
            }
            else if (numberLevel >= 21 && numberLevel <= 40)
            {
                return 2;
            }
            else if (numberLevel >= 41 && numberLevel <= 60)
            {
                return 3;
            }
            else if (numberLevel >= 61 && numberLevel <= 70)
            {
                return 4;
            }
            return 0;
        }

        /// <summary>
        /// Entries at level 0 are skipped. For every other key s at level n, the config property
        /// CanUpgradeNext of object "s_n" is converted to bool, and the first true ends the search.
        /// </summary>
        private bool CanUpgrade(Dictionary<string,int> dumpUpgrades)
        {
            foreach (string s in dumpUpgrades.Keys)
            {
                if (!dumpUpgrades[s].Equals(0))
                {
                    if (Convert.ToBoolean(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(string.Format("{0}_{1}", s, dumpUpgrades[s]), "CanUpgradeNext")))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the larger value for each key across both maps. If dumpUpgrades is null,
        /// levelUpgrades itself is returned, not a copy. Example: dump {A:3, B:1} and level {A:2,
        /// C:4}: the first pass gives A:3 and C:4, and the second adds B:1.
        /// </summary>
        public Dictionary<string, int> GetFinalUpgrades(Dictionary<string, int> dumpUpgrades, Dictionary<string, int> levelUpgrades)
        {
            if (dumpUpgrades == null)
            {
                return levelUpgrades;
            }

            Dictionary<string, int> finalUpgrades = new Dictionary<string, int>();
            foreach (string s in levelUpgrades.Keys)
            {
                if (dumpUpgrades.ContainsKey(s))
                {
                    if (levelUpgrades[s] > dumpUpgrades[s])
                    {
                        finalUpgrades.Add(s, levelUpgrades[s]);
                    }
                    else
                    {
                        finalUpgrades.Add(s, dumpUpgrades[s]);
                    }
                }
                else
                {
                    finalUpgrades.Add(s, levelUpgrades[s]);
                }
            }
            // A key is already present here only if it came from levelUpgrades, so reading
            // levelUpgrades[s] cannot miss. Keys found only in dumpUpgrades are added with their
            // own value.
            foreach (string s in dumpUpgrades.Keys)
            {
                if (finalUpgrades.ContainsKey(s))
                {
                    if (dumpUpgrades[s] > levelUpgrades[s])
                    {
                        finalUpgrades[s] = dumpUpgrades[s];
                    }
                }
                else
                {
                    finalUpgrades.Add(s, dumpUpgrades[s]);
                }
            }
            return finalUpgrades;
        }

        /// <summary>
        /// Gets the name of the current world.
        /// </summary>
        public string GetCurrentSceneWorldName(){
					// Returns the active scene's name unchanged, not a world number.
					return GetCurrentSceneName();
		}



        /// <summary>
        /// Gets the int of the current world:
        /// </summary>
        public int GetCurrentSceneWorld()
        {
            // The shop and game scenes of the same world give the same number. Every other scene,
            // such as the menu or the loader, falls back to 1, which ResourcesManager then uses in
            // its world-based paths.
            switch (GetIDCurrentScene())
            {
                case idSceneGameWorld01:
                    return 1;
                case idSceneGameWorld02:
                    return 2;
                case idSceneGameWorld03:
                    return 3;
                case idSceneShopWorld01:
                    return 1;
                case idSceneShopWorld02:
                    return 2;
                case idSceneShopWorld03:
                    return 3;
                case idColl_Word:
                    return 4;
                default :
                    return 1;
            }
        }
    }
