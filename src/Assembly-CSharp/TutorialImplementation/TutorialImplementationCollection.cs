/*
 * Runs the ingredients tutorial. At level start it opens a panel of six sprites, which freezes the
 * timer, orders and client leaving until its close button is pressed. On level 6 it also reacts to
 * one specific order and then one picked-up ingredient, pointing first at a fruit bin and then at
 * a named point, with hints beside the arrow. Closing the last hint stops the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialImplementationCollection : TutorialImplementation
{
    [SerializeField] private PanelIngredients panelIngredients;
    [Header("Спрайты на первые картинки")]
    [SerializeField] private Sprite row_0_0;
    [SerializeField] private Sprite row_0_1;
    [Header("Спрайты на вторые картинки")]
    [SerializeField] private Sprite row_1_0;
    [SerializeField] private Sprite row_1_1;
    [Header("Спрайты на третьи картинки")]
    [SerializeField] private Sprite row_2_0;
    [SerializeField] private Sprite row_2_1;

    public override void Launch()
    {
        base.Launch();

        // The order and inventory handlers are registered on level 6 only; other levels get just
        // the ingredients panel.
        if(GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel == 6)
        {
            StartObserve("OnOrderAppear");
            StartObserve("AddToInventory");
        }

        StartObserve("OnLevelStart");
    }

    private void OnLevelStart(Notification notification)
    {
        // Collider 0 is disabled while the panel is open; ClosePanelIngredients re-enables every
        // collider, not only this one.
        EnableCollider(0, false);
        // A new panel is created under the object named CanvasUI on each level start; on close it
        // is hidden, not destroyed.
        var tempPanel = Instantiate(panelIngredients, GameObject.Find("CanvasUI").transform);
        tempPanel.FillingsImage(row_0_0, row_0_1, row_1_0, row_1_1, row_2_0, row_2_1);
        tempPanel.SetHeading(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level6_hint2"));

        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
        // The lambda captures tempPanel, so the close handler hides this exact instance.
        tempPanel.close.onClick.AddListener(() => ClosePanelIngredients(tempPanel));
    }

    private void ClosePanelIngredients(PanelIngredients panel)
    {
        LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = true;
        LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = true;
        LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = true;

        // colliders is the array TutorialManager assigns when it launches this implementation.
        for (int i = 0; i < colliders.Length; i++)
            colliders[i].enabled = true;
        panel.gameObject.SetActive(false);
    }

    private void OnOrderAppear(Notification notification)
    {
        // notification.data must be a ClientOrder. Only an order whose ingredient name equals this
        // id triggers the step; other orders are ignored.
        if (((ClientOrder)notification.data).ingredient.Name.Equals("075_dessert01"))
        {
            SendEventRotateArrow("Fruitbin1", 150f, SidesTutorialArrow.Top);
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Fruitbin1");
            // This hint has no close callback, so the tutorial moves on through the AddToInventory
            // step instead.
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level6_hint1"), true, null, null, null,
                LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z - 150f), SidesTutorialArrow.Top),
                false, false, 1f);

            LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
            LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
            LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
        }
    }

    private void AddToInventory(Notification notification)
    {
        if (((Ingredient)notification.data).Name.Equals("001_Fruit01"))
        {
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("PointJohn").transform.position, SidesTutorialArrow.Left, 150f);
            // Uses the same hint text as the previous step. The position is pushed a further 200
            // units left of where GetPositionPanelHint puts it, and closing this hint ends the
            // tutorial.
            LocalSingletonBehaviour<UIManagerGame>.I.ShowPanelHint(GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText("tutorial_hnt_level6_hint1"), true, null, CloseTutor, null,
                LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0f, 0f, LocalSingletonBehaviour<UIManagerGame>.I.GetSizePanelHint().z - 200f), SidesTutorialArrow.Left) + new Vector3(-200f, 0f, 0f),
                true, false, 1f);
        }
    }

    private void CloseTutor()
    {
        StopTutorial();
    }
}
