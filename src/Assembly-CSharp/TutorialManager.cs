/*
 * Launches a tutorial implementation from a prefab chosen by a postfix, keeps launched ones in a
 * list, and stops them all on request or after the player confirms turning tutorials off. It also
 * owns the tutorial arrow: SetArrow places it beside a target and records the spot in
 * lastPositionArrow. GetPositionPanelHint then reads that spot to put the hint panel beyond the
 * arrow, so the arrow call must come first. The tutorial button is shown on launch and hidden once
 * as many end notifications have arrived as there are implementations.
 */
using RENDATIA;
using Cyvatix.Audio;
using Cyvatix.Core;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : LocalSingletonBehaviour<TutorialManager>
{
    /// <summary>
    /// Holds the launched implementations. Launching is refused once the list holds exactly one
    /// entry, and OnTutorialEnd compares its end count against the list's size.
    /// </summary>
    [SerializeField] private List<TutorialImplementation> tutorialImplements = new List<TutorialImplementation>();

    /// <summary>
    /// Default arrow distance from the target, used whenever a caller passes the -1 sentinel
    /// offset.
    /// </summary>
    [SerializeField] private float OffsetArrow = 200f;
    /// <summary>
    /// Handed to each launched implementation as its colliders array.
    /// </summary>
    public Collider[] colTutor;
    public GameObject TutorialButton;
    public GameObject ArrowTutorial;
    public bool offTutorial;

    /// <summary>
    /// The arrow spot from the last SetArrow or SetArrowMinigame call; GetPositionPanelHint builds
    /// on it.
    /// </summary>
    private Vector3 lastPositionArrow;

    private int countTutorialsEnd;
    private string postfix;

    public void DoInit(string postfix)
    {
        // Stores the postfix used by the parameterless LaunchTutorialImplementation, so this must
        // run before that call.
        this.postfix = postfix;
    }

    public override void DoAwake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "OnTutorialEnd");
    }

    void OnTutorialEnd(Notification notification)
    {
        // Example: with one implementation in the list, the first end notification makes the count
        // 1. That equals the list size, so the button is hidden.
        countTutorialsEnd++;
        if (countTutorialsEnd.Equals(tutorialImplements.Count))
        {
            TutorialButton.SetActive(false);
        }
    }

    public void LaunchTutorialImplementation()
    {
        // With offTutorial set, no tutorial is launched; the player is asked whether to turn
        // tutorials off instead.
        if (offTutorial)
        {
            TurnOffTutorials();
            return;
        }

        // Skips the launch in four cases: no prefab exists for the postfix (a missing
        // UnityEngine.Object converts to false), the tutorial button is already active, tips are
        // disabled, or the list already has one entry.
        if (!LocalSingletonBehaviour<ResourcesManager>.I.GetTutorialImplement(postfix) || TutorialButton.activeInHierarchy || GlobalSingletonBehaviour<UserData>.I.DisableTips || tutorialImplements.Count == 1)
            return;

        GameObject obj = Instantiate(LocalSingletonBehaviour<ResourcesManager>.I.GetTutorialImplement(postfix), Vector3.zero, Quaternion.identity);
        obj.name = "TutorialImplement" + postfix;
        tutorialImplements.Add(obj.GetComponent<TutorialImplementation>());
        // Here Launch runs before colliders is assigned; the overload below assigns colliders
        // first.
        tutorialImplements[tutorialImplements.Count - 1].Launch();
        tutorialImplements[tutorialImplements.Count - 1].colliders = colTutor;
        TutorialButton.SetActive(true);
    }

    /// <summary>
    /// Works like the parameterless overload but takes the postfix as an argument and leaves the
    /// stored one unchanged.
    /// </summary>
    public void LaunchTutorialImplementation(string postfix)
    {
        if (offTutorial)
        {
            TurnOffTutorials();
            return;
        }

        if (!LocalSingletonBehaviour<ResourcesManager>.I.GetTutorialImplement(postfix) || GlobalSingletonBehaviour<UserData>.I.DisableTips || TutorialButton.activeInHierarchy || tutorialImplements.Count == 1)
            return;

        GameObject obj = Instantiate(LocalSingletonBehaviour<ResourcesManager>.I.GetTutorialImplement(postfix), Vector3.zero, Quaternion.identity);
        obj.name = "TutorialImplement" + postfix;
        tutorialImplements.Add(obj.GetComponent<TutorialImplementation>());
        // colliders is set before Launch, so any step run from Launch sees colTutor.
        tutorialImplements[tutorialImplements.Count - 1].colliders = colTutor;
        tutorialImplements[tutorialImplements.Count - 1].Launch();
        TutorialButton.SetActive(true);
    }


    public void StopTutorialsImplementation(GameObject go)
    {
        // Plays the click sound and stops the siren if it has not ended. It then calls
        // StopTutorial on each implementation and hides the given object.
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);

        if (!LocalSingletonBehaviour<SirenUpgradesManager>.I.SirenEnd)
            LocalSingletonBehaviour<SirenUpgradesManager>.I.StopSiren();

        int length = tutorialImplements.Count;
        for (int i = 0; i < length; i++)
        {
            tutorialImplements[i].StopTutorial();
        }

        go.SetActive(false);
    }

    /// <summary>
    /// Works like the overload above but hides no caller-given object; CallbackTurnOffTutorials
    /// uses this one.
    /// </summary>
    public void StopTutorialsImplementation()
    {
        SingletonGlobal<AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), AudioManager.TypesAudioSource.Sfx);

        if (!LocalSingletonBehaviour<SirenUpgradesManager>.I.SirenEnd)
            LocalSingletonBehaviour<SirenUpgradesManager>.I.StopSiren();

        int length = tutorialImplements.Count;
        for (int i = 0; i < length; i++)
        {
            tutorialImplements[i].StopTutorial();
        }
    }

    public void TurnOffTutorials()
    {
        // Does nothing when tips are already disabled. Otherwise it opens a confirmation box whose
        // open callback pauses the level and whose answer goes to CallbackTurnOffTutorials.
        if (GlobalSingletonBehaviour<UserData>.I.DisableTips)
            return;
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(TurnOffTutorialWindowOpened, null, "PanelShowBox");
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("PanelShowBox").GetComponent<UIPanelBoxMessage>().Init(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("gui_txt12"), GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("game_txt04"), CallbackTurnOffTutorials);
    }

    private void TurnOffTutorialWindowOpened()
    {
        LocalSingletonBehaviour<LevelLoopManager>.I.IsPause = true;
    }

    private void CallbackTurnOffTutorials(bool accept)
    {
        // Only a confirmation stops the tutorials and saves the turned-off state; declining
        // changes nothing here.
        if (accept == true)
        {
            StopTutorialsImplementation();
            GlobalSingletonBehaviour<UserData>.I.SaveTutorialTurnState(true);
        }
    }

    public void UpdateSiblingIndexArrow()
    {
        // Gives the arrow the PanelHint window's current sibling index, which changes its draw
        // order relative to that window.
        ArrowTutorial.transform.SetSiblingIndex(LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("PanelHint").transform.GetSiblingIndex());
    }

    /// <summary>
    /// Overloads that take no side pick one at random; an offset of -1 stands for the default
    /// OffsetArrow.
    /// </summary>
    public void SetArrow(Vector3 pos, float offset = -1f)
    {
        if (offset.Equals(-1f)) offset = OffsetArrow;
        if (ArrowTutorial != null)
        {
            // Random.Range with int arguments excludes the upper bound, so the cast value is 0 to
            // 3.
            SetArrow(pos, (SidesTutorialArrow)UnityEngine.Random.Range(0, 4), offset);
        }
    }

    public void SetArrow(GameObject target, float offset = -1f)
    {
        if (offset.Equals(-1f)) offset = OffsetArrow;
        if (ArrowTutorial != null)
        {
            SetArrow(target.transform.position, (SidesTutorialArrow)UnityEngine.Random.Range(0, 4), offset);
        }
    }

    public void SetArrow(GameObject target, SidesTutorialArrow side, float offset = -1f)
    {
        if (offset.Equals(-1f)) offset = OffsetArrow;
        if (ArrowTutorial != null)
        {
            SetArrow(target.transform.position, side, offset);
        }
    }

    public void SetArrow(Vector3 pos, SidesTutorialArrow side = SidesTutorialArrow.None, float offset = -1f)
    {
        if (offset.Equals(-1f)) offset = OffsetArrow;
        // None is replaced by a random side from 0 to 3. Any side outside the four cases below
        // leaves x and y at 0.
        if (side.Equals(SidesTutorialArrow.None)) side = (SidesTutorialArrow)UnityEngine.Random.Range(0, 4);

        if (ArrowTutorial != null)
        {
            ArrowTutorial.SetActive(true);
            float x = 0f;
            float y = 0f;
            switch (side)
            {
                case SidesTutorialArrow.Left:
                    // World x maps to x and world z maps to the second coordinate. Example: pos
                    // (500, 0, 300), side Right and offset 150 give x 650, y 300 and rotation 180.
                    x = pos.x - offset;
                    y = pos.z;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                case SidesTutorialArrow.Right:
                    x = pos.x + offset;
                    y = pos.z;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
                    break;
                case SidesTutorialArrow.Top:
                    x = pos.x;
                    y = pos.z + offset;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0f, 0f, 270f);
                    break;
                case SidesTutorialArrow.Bot:
                    x = pos.x;
                    y = pos.z - offset;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
                    break;
            }

            // Stored as (x, 0, y), so the second coordinate lives in z, which matches how
            // GetPositionPanelHint offsets along x and z.
            lastPositionArrow = new Vector3(x, 0f, y);
            ArrowTutorial.GetComponent<PulsationArrow>().Init(lastPositionArrow, false);
        }
        else
        {
            ArrowTutorial.SetActive(false);
        }
    }

    /// <summary>
    /// Variant for screen-space targets: it reads pos.y instead of pos.z, stores (x, y, 0), sets
    /// the RectTransform position directly and passes true to PulsationArrow.Init.
    /// </summary>
    public void SetArrowMinigame(Vector3 pos, SidesTutorialArrow side = SidesTutorialArrow.None, float offset = -1f)
    {
        if (offset.Equals(-1f)) offset = OffsetArrow;
        if (side.Equals(SidesTutorialArrow.None)) side = (SidesTutorialArrow)UnityEngine.Random.Range(0, 4);

        if (ArrowTutorial != null)
        {
            ArrowTutorial.SetActive(true);
            float x = 0f;
            float y = 0f;
            switch (side)
            {
                case SidesTutorialArrow.Left:
                    x = pos.x - offset;
                    y = pos.y;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                case SidesTutorialArrow.Right:
                    x = pos.x + offset;
                    y = pos.y;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
                    break;
                case SidesTutorialArrow.Top:
                    x = pos.x;
                    y = pos.y + offset;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0f, 0f, 270f);
                    break;
                case SidesTutorialArrow.Bot:
                    x = pos.x;
                    y = pos.y - offset;
                    ArrowTutorial.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
                    break;
            }

            lastPositionArrow = new Vector3(x, y, 0f);
            ArrowTutorial.GetComponent<RectTransform>().position = lastPositionArrow;
            ArrowTutorial.GetComponent<PulsationArrow>().Init(lastPositionArrow, true);
        }
        else
        {
            ArrowTutorial.SetActive(false);
        }
    }

    /// <summary>
    /// With no arguments, only hides the arrow; lastPositionArrow keeps its old value.
    /// </summary>
    public void SetArrow()
    {
        if (ArrowTutorial == null)
            return;

        ArrowTutorial.SetActive(false);
    }

    /// <summary>
    /// Pushes the hint away from the arrow on the same side and adds a 100-unit margin. LeftBot
    /// shifts left with the margin and down without it, and any other side returns the arrow
    /// position itself. Example: arrow at x 650, side Right and offset.x 400 give x 1150.
    /// </summary>
    public Vector3 GetPositionPanelHint(Vector3 offset, SidesTutorialArrow side)
    {
        switch (side)
        {
            case SidesTutorialArrow.Left:
                return new Vector3(lastPositionArrow.x - offset.x - 100f, lastPositionArrow.y, lastPositionArrow.z);
            case SidesTutorialArrow.Right:
                return new Vector3(lastPositionArrow.x + offset.x + 100f, lastPositionArrow.y, lastPositionArrow.z);
            case SidesTutorialArrow.Top:
                return new Vector3(lastPositionArrow.x, lastPositionArrow.y, lastPositionArrow.z + offset.z + 100f);
            case SidesTutorialArrow.Bot:
                return new Vector3(lastPositionArrow.x, lastPositionArrow.y, lastPositionArrow.z - offset.z - 100f);
            case SidesTutorialArrow.LeftBot:
                return new Vector3(lastPositionArrow.x - offset.x - 100f, lastPositionArrow.y, lastPositionArrow.z - offset.z);
            default:
                return new Vector3(lastPositionArrow.x, lastPositionArrow.y, lastPositionArrow.z);
        }
    }
}
