/*
 * Drives a navmesh helper that walks to coins and carries finished burner dishes to a free tray on
 * the additional table, and its Processing routine moves the carried ingredient into the
 * inventory. Notifications registered in Init fill its lists of coin targets, juicer-tray juices,
 * burner dishes and ordered juices, and tray-clear and pick-up steps prune them. Once a
 * SetActiveAllObjects notification has switched it on, Update calls Mind every frame, which acts
 * on arrival at the current target and calls GetTarget to choose the next one. The TargetToMove
 * setter turns each choice into a navmesh destination, and Init must run first because it creates
 * the lists.
 */
using System.Collections;
using System.Collections.Generic;
using Cyvatix.Audio;
using UnityEngine;
using UnityEngine.AI;
using Cyvatix.Core;


public class DogController : InteractiveObject, IUpgradeObject
{
    /// <summary>
    /// Tags a TargetDog; Mind handles Coin targets in its pick-up branch and every other type
    /// through the dish state in _robotState.
    /// </summary>
    public enum TargetType
    {
        Coin,
        Juice,
        Dish
    }

    /// <summary>
    /// Step of the dish cycle that Mind switches on for non-coin targets; GetTarget sets TakeDish,
    /// and Mind moves to PutDish once the dish is picked up.
    /// </summary>
    public enum RobotState
    {
        TakeJuice,
        FreezJuice,
        TakeDish,
        PutDish
    }

    /// <summary>
    /// Setting a transform sends the agent to that transform's position at this moment and resumes
    /// it; the destination is not refreshed if the transform later moves. Setting null sends the
    /// agent back to pointHome, and the next Mind call then looks for a new target.
    /// </summary>
    public Transform TargetToMove
    {
        get { return _target; }
        set
        {
            _target = value;
            if (_target != null)
            {
                agent.SetDestination(_target.position);
                agent.isStopped = false;
            }
            else
            {
                agent.SetDestination(pointHome.transform.position);
            }
        }
    }

    /// <summary>
    /// Multiplier on baseSpeed; for example, a baseSpeed of 100 and a factor of 1.5 give an agent
    /// speed of 150.
    /// </summary>
    float SpeedFactor
    {
        get
        {
            return speedFactor;
        }
        set
        {
            speedFactor = value;
            agent.speed = baseSpeed * value;
        }
    }

    [SerializeField]
    private DogSpriteController dogSpriteController;

    /// <summary>
    /// Coin targets from OnDogTarget, in arrival order; GetTarget takes the first one not yet
    /// marked active, and Mind removes a coin once it is collected.
    /// </summary>
    private List<TargetDog> _targetCoins = new List<TargetDog>();

    private List<TargetDog> _targetJuices = new List<TargetDog>();

    private List<TargetDog> _targetBurners = new List<TargetDog>();

    [SerializeField]
    private Transform _target;

    [SerializeField]
    private NavMeshAgent agent;

    [SerializeField]
    private Transform pointHome;

    [SerializeField]
    private float baseSpeed;

    /// <summary>
    /// Upgrade level read in Init; zero hides the dog and its sprite.
    /// </summary>
    int upgradeValue;

    /// <summary>
    /// Target the dog is handling now; Mind reads its Type and its transform's activeSelf.
    /// </summary>
    TargetDog _currentTarget;
    FreezerController _freezerController;
    AdditionalTableController _additionalTableController;
    /// <summary>
    /// These two lists are filled by OnTrayIngredient and pruned by OnTrayClear, RemoveJuice and
    /// AddToInventory.
    /// </summary>
    List<BurnerIngridient> _burnerDishes;
    List<TrayIngridient> _juices;
    List<Ingredient> _orderedJuices;
    /// <summary>
    /// Ingredient values that OrderShowed accepts as ordered juices, and values a burner dish must
    /// have for GetBurnerDishesForMoving to pick it; both lists are set in Init.
    /// </summary>
    List<int> _juicesValue;
    List<int> _burneredValue;
    /// <summary>
    /// Ingredient the dog is carrying; set on pick-up at a burner and read by PutDish and
    /// Processing.
    /// </summary>
    Ingredient _takedIngredient;
    [SerializeField]
    RobotState _robotState;
    /// <summary>
    /// Passed to InventoryManager.GetItem in Processing; filled in the inspector.
    /// </summary>
    [SerializeField]
    List<int> removeValues;

    float speedFactor;

    /// <summary>
    /// Applies the speed artifact on wake; ApplySpeed returns early if the configs are not loaded
    /// yet, and OnArtifactBought applies it again later.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        ApplySpeed();
    }

    void Update()
    {
        // _active stays false until a SetActiveAllObjects notification delivers true, so the dog
        // stays idle after Init until then.
        if (!_active) return;
        Mind();
    }

    bool _active = false;

    public void Init()
    {
        // Level of the upgrade registered under this object's nameObject.
        upgradeValue = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName(nameObject);

        _burnerDishes = new List<BurnerIngridient>();
        _juices = new List<TrayIngridient>();
        _orderedJuices = new List<Ingredient>();
        _juicesValue = new List<int> { 111, 112, 113 };
        _burneredValue = new List<int> { 1000, 2000, 3000, 4000 };
        

        // Scans the upgrade objects for the freezer and the additional table; if several match,
        // the last one wins. Mind's dish branch dereferences _additionalTableController, so that
        // branch needs one to be found here.
        foreach (MonoBehaviour item in LocalSingletonBehaviour<UpgradesManager>.I.UpgradeObjects)
        {
            if (item is FreezerController)
            {
                _freezerController = (item as FreezerController);
            }
            if (item is AdditionalTableController)
            {
                _additionalTableController = (item as AdditionalTableController);
            }
        }

        // Each name below matches a handler method in this class that takes the posted
        // Notification.
        NotificationCenter.DefaultCenter().AddObserver(this, "OnDogTarget");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnTrayIngredient");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnTrayClear");
        NotificationCenter.DefaultCenter().AddObserver(this, "OrderShowed");
        NotificationCenter.DefaultCenter().AddObserver(this, "SetActiveAllObjects");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnArtifactBought");

        // With no upgrade bought, the whole dog is switched off, so Update and Mind never run for
        // it.
        if (upgradeValue == 0)
        {
            dogSpriteController.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
        Target = transform;
    }

    public void PreviewInit()
    {
    }

    public void ShowUpgrade(UpgradeValue upgradeValue)
    {
    }


    /// <summary>
    /// Reads the owned level of the speeddog artifact and looks up the speed property of that
    /// level's config entry; for example, level 2 reads entry speeddog_2. The value is converted to
    /// float and applied through SpeedFactor, which rescales the agent.
    /// </summary>
    void ApplySpeed()
    {
        if(GlobalSingletonBehaviour<ConfigsData>.I == null || !GlobalSingletonBehaviour<ConfigsData>.I.IsInit) return;

        int id = GlobalSingletonBehaviour<UserData>.I.GetArtifact("speeddog");
        var speed = System.Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetArtifactPropertieValue("speeddog_" + id, "speed"));
        SpeedFactor = speed;
    }

    void Mind()
    {
        // With no target, or with the current target's object deactivated, a new target is chosen
        // and nothing else happens this frame.
        if (TargetToMove == null || !_currentTarget.TargetTransform.gameObject.activeSelf)
        {
            GetTarget();
            return;
        }

        if (_currentTarget.Type == TargetType.Coin)
        {
            // Distance is measured on the ground plane: x and z go into Vector2 values, which
            // Vector3.Distance widens with a zero third component, so height is ignored. A coin
            // counts as reached within 120 units.
            Vector2 dogPos = new Vector2(transform.position.x, transform.position.z);
            Vector2 targetPos = new Vector2(_currentTarget.TargetTransform.transform.position.x, _currentTarget.TargetTransform.transform.position.z);
            if (Vector3.Distance(dogPos, targetPos) < 120f)
            {
                _currentTarget.TargetTransform.GetComponent<DropObject>().Take();
                // Clearing the target and then calling GetTarget makes the next free coin the
                // destination at once; with no coins left, the dog heads home.
                TargetToMove = null;
                _targetCoins.Remove(_currentTarget);
                if (_targetCoins.Count > 0)
                {
                    GetTarget();
                }

                else
                {
                    TargetToMove = null;
                }
                return;
            }
        }
        else
        {
            switch (_robotState)
            {
                case RobotState.TakeDish:
                    {
                        Vector2 dogPos = new Vector2(transform.position.x, transform.position.z);
                        Vector2 targetPos = new Vector2(_currentTarget.TargetTransform.transform.position.x, _currentTarget.TargetTransform.transform.position.z);
                        // The burner counts as reached within 250 units on the ground plane.
                        if (Vector3.Distance(dogPos, targetPos) < 250f)
                        {
                            var burner = _currentTarget.TargetTransform.GetComponent<BurnerObject>();
                            _takedIngredient = burner.CurrentIngredient;

                            // If the burner holds no dish, or its progress bar is still showing,
                            // the whole burner dish list is dropped and the dog goes home, so it
                            // waits for new OnTrayIngredient notifications.
                            if (_takedIngredient == null || burner.ProgressBar.isActiveAndEnabled)
                            {
                                _burnerDishes.Clear();
                                TargetToMove = null;
                                return;
                            }

                            // Shows the dish on the dog, tells the burner the dish was taken and
                            // removes the dish from both tracking lists, then walks to the
                            // additional table in the PutDish state.
                            dogSpriteController.UpdateInventory(_takedIngredient);
                            burner.RobotTakeDish();
                            RemoveJuice(_takedIngredient);
                            _robotState = RobotState.PutDish;
                            TargetToMove = _additionalTableController.transform;
                            return;
                        }
                        break;
                    }
                case RobotState.PutDish:
                    {
                        Vector2 dogPos = new Vector2(transform.position.x, transform.position.z);
                        Vector2 targetPos = new Vector2(TargetToMove.transform.position.x, TargetToMove.transform.position.z);
                        // Within 200 units of the table. If there is no free tray, the case breaks
                        // without clearing the target, so the dog keeps standing there and tries
                        // again every frame.
                        if (Vector3.Distance(dogPos, targetPos) < 200f)
                        {
                            var tray = _additionalTableController.GetFreeTray();
                            if (tray == null || _takedIngredient == null)
                            {
                                break;
                            }
                            tray.RobotPutDish(_takedIngredient);
                            dogSpriteController.UpdateInventory(null);
                            // Delivery is done; a null target makes the next Mind call pick a new
                            // job through GetTarget.
                            TargetToMove = null;
                        }
                        break;
                    }
                case RobotState.TakeJuice:
                    break;
                case RobotState.FreezJuice:
                    break;
            }
        }
    }

    /// <summary>
    /// With nothing carried, this override only cleans the pointer. If the inventory already holds
    /// the values required for the carried ingredient, the matching item is fetched using
    /// removeValues, and UpdateInventory is posted with that item and the carried ingredient.
    /// Otherwise AddToInventory is posted with the ingredient alone. One frame passes before the
    /// pointer is cleaned.
    /// </summary>
    protected override IEnumerator Processing()
    {
        if (!CanClick)
        {
            CleanAllPointers();
            yield break;
        }

        if (_takedIngredient == null)
        {
            CleanPointer();
            yield break;
        }
        if (LocalSingletonBehaviour<InventoryManager>.I.Contains(GameConst.GetRequiredValuesWithID(_takedIngredient.Value)))
        {
            var ingridient = LocalSingletonBehaviour<InventoryManager>.I.GetItem(GameConst.GetRequiredValuesWithID(_takedIngredient.Value), _takedIngredient.Value, removeValues);
            NotificationCenter.DefaultCenter().PostNotification(this, "UpdateInventory", new[] { ingridient,  _takedIngredient});
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", _takedIngredient);
        }

        yield return null;
        CleanPointer();
    }

    void GetTarget()
    {
        // Coins are chased only when no juice matches an order and no burner dish qualifies; a
        // qualifying burner dish takes priority. If a juice matches but no dish qualifies, neither
        // branch runs and no target is chosen.
        if (GetJuicesForFreezing() == null && _juices != null && GetBurnerDishesForMoving() == null && _burnerDishes != null)
        {
            foreach (TargetDog targetDog in _targetCoins)
            {
                // IsActive marks a coin that has already been chosen, so it is not picked twice
                // while the dog walks to it.
                if (targetDog.TargetTransform != null && !targetDog.IsActive)
                {
                    _currentTarget = targetDog;

                    TargetToMove = targetDog.TargetTransform;
                    targetDog.IsActive = true;
                    return;
                }
            }
        }
        else if (GetBurnerDishesForMoving() != null && _burnerDishes != null)
        {
            var burnerDish = GetBurnerDishesForMoving();
            if (burnerDish != null)
            {
                // The burner itself becomes the target. It is tagged as Juice, so Mind handles it
                // with the dish state rather than the coin branch.
                _currentTarget = new TargetDog(burnerDish.Burner.transform, TargetType.Juice);
                _currentTarget.IsActive = true;
                TargetToMove = _currentTarget.TargetTransform;
                _robotState = RobotState.TakeDish;
            }
        }
    }

    /// <summary>
    /// Returns the first tray juice for which some ordered juice has exactly its value plus 100;
    /// for example, a juice of value 5 matches an order of value 105. Returns null if there is
    /// none.
    /// </summary>
    TrayIngridient GetJuicesForFreezing()
    {
        foreach (TrayIngridient juice in _juices)
        {
            foreach (Ingredient item in _orderedJuices)
            {
                if (item.Value == juice.Ingredient.Value + 100)
                {
                    return juice;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first burner dish whose ingredient value is in _burneredValue, or null.
    /// </summary>
    BurnerIngridient GetBurnerDishesForMoving()
    {
        foreach (BurnerIngridient burnerDish in _burnerDishes)
        {
            if (_burneredValue.Contains(burnerDish.Ingredient.Value))
            {
                return burnerDish;
            }
        }

        return null;
    }

    /// <summary>
    /// Drops the first tray juice and the first burner dish that hold this exact ingredient
    /// instance, compared by reference. Each loop exits right after Remove, so the foreach never
    /// continues over a changed list.
    /// </summary>
    void RemoveJuice(Ingredient takedIngredient)
    {
        foreach (TrayIngridient juice in _juices)
        {
            if (juice.Ingredient == takedIngredient)
            {
                _juices.Remove(juice);
                break;
            }
        }

        foreach (BurnerIngridient burnerDish in _burnerDishes)
        {
            if (burnerDish.Ingredient == takedIngredient)
            {
                _burnerDishes.Remove(burnerDish);
                return;
            }
        }
    }

    void SetActiveAllObjects(Notification notification)
    {
        _active = (bool)notification.data;
    }

    void OnArtifactBought(Notification notification)
    {
        ApplySpeed();
    }

    /// <summary>
    /// The notification data is either a TrayIngridient or a BurnerIngridient; tray ingredients are
    /// kept only from juicer trays.
    /// </summary>
    void OnTrayIngredient(Notification notification)
    {
        TrayIngridient juice = (notification.data as TrayIngridient);
        if (juice != null && juice.TrayType == TrayIngridientType.JuicerTray)
        {
            _juices.Add((notification.data as TrayIngridient));
        }
        BurnerIngridient dish = (notification.data as BurnerIngridient);
        if (dish != null)
        {
            _burnerDishes.Add((notification.data as BurnerIngridient));
        }
    }

    /// <summary>
    /// The data is a TrayObject or a BurnerObject; only the first entry tied to that tray or burner
    /// is removed.
    /// </summary>
    void OnTrayClear(Notification notification)
    {
        var tray = notification.data as TrayObject;
        // Unity's bool conversion is false for null and for destroyed objects.
        if (tray)
        {
            foreach (TrayIngridient juice in _juices)
            {
                if (juice.Tray == tray)
                {
                    _juices.Remove(juice);
                    break;
                }
            }
        }

        BurnerObject burnerObject = notification.data as BurnerObject;
        if (burnerObject != null)
        {
            foreach (BurnerIngridient burnerDish in _burnerDishes)
            {
                if (burnerDish.Burner == burnerObject)
                {
                    _burnerDishes.Remove(burnerDish);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Removes the first tracked juice and the first burner dish that hold the given ingredient
    /// instance.
    /// </summary>
    void AddToInventory(Notification notification)
    {
        var ingr = notification.data as Ingredient;
        foreach (TrayIngridient juice in _juices)
        {
            if (juice.Ingredient == ingr)
            {
                _juices.Remove(juice);
                break;
            }
        }

        foreach (BurnerIngridient burnerDish in _burnerDishes)
        {
            if (burnerDish.Ingredient == ingr)
            {
                _burnerDishes.Remove(burnerDish);
                break;
            }
        }
    }

    /// <summary>
    /// Sorts incoming targets into per-type lists by TargetDog.Type.
    /// </summary>
    void OnDogTarget(Notification notification)
    {
        var target = notification.data as TargetDog;
        switch (target.Type)
        {
            case TargetType.Coin:
                _targetCoins.Add(target);
                break;
            case TargetType.Juice:
                _targetJuices.Add(target);
                break;
            case TargetType.Dish:
                _targetBurners.Add(target);
                break;
        }
    }

    /// <summary>
    /// Records each shown order whose ingredient value is in _juicesValue; GetJuicesForFreezing
    /// then matches tray juices against these.
    /// </summary>
    void OrderShowed(Notification notification)
    {
        var orders = notification.data as List<ClientOrder>;
        foreach (var order in orders)
        {
            if (_juicesValue.Contains(order.ingredient.Value))
            {
                _orderedJuices.Add(order.ingredient);
            }
        }
    }
}
