/*
 * Carries a burner, its ingredient and that ingredient's stage together as one notification
 * payload, as posted with OnTrayIngredient.
 */
using UnityEngine;

public class BurnerIngridient
{
    public BurnerObject Burner;

    public Ingredient Ingredient;

    public BurnerIngredientType BurnerIngredientType;

    public BurnerIngridient(BurnerObject burnerObject, Ingredient ingredient, BurnerIngredientType burnerIngredientType)
    {
        Burner = burnerObject;
        Ingredient = ingredient;
        BurnerIngredientType = burnerIngredientType;
    }
}
