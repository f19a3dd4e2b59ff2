/*
 * Applies interior upgrade levels to scene objects by upgrade key. Variant pickers receive the
 * level minus one, so level 1 selects index 0. Count displays receive the count unchanged, except
 * for the additional trays, which get one extra. Unknown keys are ignored.
 */
using UnityEngine;

public class InteriorSelector : LocalSingletonBehaviour<InteriorSelector>
{
    [Header("Room")]
    [SerializeField]
    private FastChanger floorLeft;
    [SerializeField]
    private FastChanger floorMain;
    [SerializeField]
    private FastChanger walls;

    [Header("Kitchen")]
    [SerializeField]
    private FastChanger kitchens;
    [SerializeField]
    private FastCounter kitchensCaps;

    [Header("Tables")]
    [SerializeField]
    private FastChanger AdditionalTable;
    [SerializeField]
    private FastChanger FreezerTable;
    [SerializeField]
    private FastChanger IngredientsTable;
    [SerializeField]
    private FastChanger JuicerTable;
    [SerializeField]
    private FastChanger TableCenter;
    [SerializeField]
    private FastChanger TableLeft;
    [SerializeField]
    private FastChanger TableSnacks;

    [Header("Food")]
    [SerializeField]
    private FastCounter rawFood;
    [SerializeField]
    private FastCounter sauces;
    [SerializeField]
    private FastCounter sidedishes;
    [SerializeField]
    private FastCounter snacks;
    [SerializeField]
    private FastCounter addTableTraies;

    /// <summary>
    /// The three Fruitbin keys ignore the upgrade argument and use the number taken from the key.
    /// </summary>
    public void SetByKey(string key, int upgrade)
    {
        switch (key)
        {
            case "FloorCustomers":
                SetFloor_Left(upgrade);
                break;

            case "Floor":
                SetFloor_Right(upgrade);
                break;

            case "Walls":
                SetWalls(upgrade);
                break;

            case "Furniture":
                SetFurniture(upgrade);
                break;

            case "AddTraiesNum":
                SetAddTraiesCount(upgrade);
                break;

            case "KitchenStove1TraiesNum":
                SetKitchenCount(upgrade);
                break;

            case "Bar1PlatesNum":
                SetRawFood(upgrade);
                break;

            case "BarSpeed":
                SetKitchen(upgrade);
                break;

            case "Sauces1Ingredients":
                SetSauces(upgrade);
                break;

            case "Bread1Ingredients":
                SetSideDishes(upgrade);
                break;

            case "Fruitbin1":
                SetSnacks(1);
                break;

            case "Fruitbin2":
                SetSnacks(2);
                break;

            case "Fruitbin3":
                SetSnacks(3);
                break;
        }
    }

    /// <summary>
    /// The wall level also picks the variants of the freezer table and the snacks table. Example:
    /// upgrade 3 passes index 2 to all three.
    /// </summary>
    public void SetWalls(int upgrade)
    {
        int typeConvert = upgrade - 1;

        walls.Set(typeConvert);
        FreezerTable.Set(typeConvert);
        TableSnacks.Set(typeConvert);
    }

    private void SetFloor_Left(int id)
    {
        SetFloor(id, -1);
    }

    private void SetFloor_Right(int id)
    {
        SetFloor(-1, id);
    }

    /// <summary>
    /// −1 leaves that floor unchanged. Other values are reduced by one, so 0 passes −1 to Set.
    /// </summary>
    public void SetFloor(int typeLeft, int typeRight)
    {
        if (typeLeft > -1)
            floorLeft.Set(typeLeft - 1);

        if (typeRight > -1)
            floorMain.Set(typeRight - 1);
    }

    private void SetFurniture(int id)
    {
        // Every furniture table shares one variant index, which is the level minus one.
        id--;

        TableLeft.Set(id);
        IngredientsTable.Set(id);
        TableCenter.Set(id);
        AdditionalTable.Set(id);
        JuicerTable.Set(id);
    }

    public void SetKitchen(int type)
    {
        // Selected by the "BarSpeed" key, with the same level-minus-one mapping.
        kitchens.Set(type - 1);
    }

    public void SetKitchenCount(int count)
    {
        // A count rather than a variant, so it is passed unchanged.
        kitchensCaps.Set(count);
    }

    public void SetRawFood(int count)
    {
        rawFood.Set(count);
    }

    public void SetSauces(int count)
    {
        sauces.Set(count);
    }

    public void SetSideDishes(int count)
    {
        sidedishes.Set(count);
    }

    public void SetSnacks(int count)
    {
        // The snack count only grows. Example: after 3, a call with 2 is ignored.
        if(count > snacks.count)
            snacks.Set(count);
    }

    public void SetAddTraiesCount(int count)
    {
        // Example: upgrade 0 shows 1 tray, and upgrade 2 shows 3.
        addTableTraies.Set(count + 1);
    }
}
