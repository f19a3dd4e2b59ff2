/*
 * One level tile on a map. LevelExist fixes its number from slot and world and checks LevelsData.
 * Init builds levelInfo and picks one of four sprites. A click on a tile that is not disabled
 * plays a sound and posts a "SetSelection" notification with this button as sender.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using Cyvatix.Core;
using Cyvatix.Audio;

public class UILevelButton : MonoBehaviour, IPointerClickHandler
{
    public int numberLevel;
    public LevelInfo levelInfo;
    public Worlds CurrentWorld;
    private int ID { get; set; }
    [SerializeField] private Sprite disableState, enableState, passedNormalState, passedExpertState;
    private Image image;
    [SerializeField] private TextMeshProUGUI textMesh;

    /// <summary>
    /// Numbers up to 60 are recomputed as slot plus one plus (world minus one) times 20. For
    /// example, slot 4 in world value 2 gives 25. Larger numbers are kept. Repeating the call with
    /// the same arguments gives the same number.
    /// </summary>
    public bool LevelExist(int i, Worlds world)
    {
        int temp_NumberLevel = 0;
        temp_NumberLevel = numberLevel;
        if(numberLevel <= 60)
        {
            temp_NumberLevel = (i + 1) + ((((int)world) - 1) * 20);
        }
        numberLevel = temp_NumberLevel;
        ID = i;
        CurrentWorld = world;
        return GlobalSingletonBehaviour<LevelsData>.I.IsExist(numberLevel);
    }
    public void Init(bool isEnable, DumpLevel dump)
    {
        // A fresh LevelInfo on every call. When the tile is disabled, its Level and DumpLevel stay
        // unset.
        levelInfo = new LevelInfo();

        image = GetComponent<Image>();
        textMesh = GetComponentInChildren<TextMeshProUGUI>();
        textMesh.text = numberLevel.ToString();

        if(isEnable == false)
        {
            SetSpriteState(isEnable);
            return;
        }        
        levelInfo.Level = GlobalSingletonBehaviour<LevelsData>.I.GetLevel(numberLevel);
        levelInfo.DumpLevel = dump;        
        SetSpriteState(isEnable);            
    }
    private void SetSpriteState(bool isEnable)
    {
        textMesh.color = Color.black;
        if(isEnable == false)
        {
            textMesh.color = Color.gray;
            image.sprite = disableState;
        }
        else
        {
            if(levelInfo.IsPassed() == false)
            {
                image.sprite = enableState;
            }
            else
            {
                // The expert sprite requires all tasks done and GetLevelPassed returning 2. Any
                // other passed state gets the normal passed sprite.
                if(levelInfo.AllTasksDone() == true && levelInfo.GetLevelPassed() == 2)
                {
                    image.sprite = passedExpertState;
                }
                else
                {
                    image.sprite = passedNormalState;
                }
            }
        }
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        // The disabled state is read back from the current sprite.
        if(image.sprite != disableState)
        {   
            SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("levelclick"), AudioManager.TypesAudioSource.Sfx);
            SendSetSelection();
        }
    }
    public void SendSetSelection()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "SetSelection");
    }
     
    /// <summary>
    /// Asks MetaMapManager for the button at ID minus one in the same world and returns that
    /// button's dump, or null when there is none.
    /// </summary>
    public DumpLevel GetDump()
    {
        if(LocalSingletonBehaviour<MetaMapManager>.I.GetLevelButton(ID - 1, CurrentWorld) != null)
        {
            return LocalSingletonBehaviour<MetaMapManager>.I.GetLevelButton(ID - 1, CurrentWorld).levelInfo.DumpLevel;
        }
        return null;
    }

}
