/*
 * A game ingredient whose SpriteId may be a '+'-joined combination of parts. The + operator merges
 * two ingredients by searching GameConst for a known combined sprite ID. GetFinalCost prices an
 * ingredient by adding the configured cost of each part to its carried AddedCost.
 */
using UnityEngine;
using System;

[Serializable]
public class Ingredient : IEquatable<Ingredient>
{
    public int Value { get; private set; }

    public string Name { get; private set; }

    public string SpriteId { get; private set; }

    public int AddedCost { get; private set; }

    public bool ExclusiveSprite { get; private set; }

    /// <summary>
    /// The isEmpty argument is stored as ExclusiveSprite.
    /// </summary>
    public Ingredient(string name, int value, string spriteId, bool isEmpty = false)
    {
        Name = name;
        Value = value;
        SpriteId = spriteId;
        ExclusiveSprite = isEmpty;
    }

    public void SetAddedCost(int value)
    {
        AddedCost = value;
    }

    /// <summary>
    /// Joins both sprite IDs with '+' and branches on the number of parts. Two simple ingredients
    /// give 2 parts, and a simple one plus a two-part one give 3. Any other count returns null,
    /// such as two two-part ingredients giving 4.
    /// </summary>
    public static Ingredient operator +(Ingredient i1, Ingredient i2)
    {
        var dataString = string.Format("{0}+{1}", i1.SpriteId, i2.SpriteId);
        var count = dataString.Split(new char[] { '+' }).Length;
        Ingredient newIngridient = null;

        if (count.Equals(2))
        {
            newIngridient = GetNewIngredient2(i1, i2, dataString);
        }
        else if (count.Equals(3))
        {
            newIngridient = GetNewIngredient3(i1, i2, dataString);
        }

        return newIngridient;
    }

    /// <summary>
    /// Tries "a+b", then "b+a", and returns the first ID GameConst knows, so operand order does not
    /// matter. The result gets the summed AddedCost, and ExclusiveSprite is set if either input had
    /// it. Returns null when neither ordering exists.
    /// </summary>
    private static Ingredient GetNewIngredient2(Ingredient i1, Ingredient i2, string dataString)
    {
        var spriteIDs = dataString.Split(new char[] { '+' });
        var length = spriteIDs.Length;
        var spriteID = string.Empty;

        for (int i = 0; i < length; i++)
        {
            for (int j = 0; j < length; j++)
            {
                if (!i.Equals(j))
                {
                    spriteID = string.Format("{0}+{1}", spriteIDs[i], spriteIDs[j]);

                    if (GameConst.SpriteIDIsExist(spriteID))
                    {
                        var newIngredient = GameConst.GetIngredientWithSpriteID(spriteID);
                        newIngredient.AddedCost = i1.AddedCost + i2.AddedCost;
                        newIngredient.ExclusiveSprite = i1.ExclusiveSprite || i2.ExclusiveSprite;
                        return newIngredient;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Runs the same search over all six orderings of three parts, so "a+b+c" is also found when
    /// stored as, say, "c+a+b".
    /// </summary>
    private static Ingredient GetNewIngredient3(Ingredient i1, Ingredient i2, string dataString)
    {
        var spriteIDs = dataString.Split(new char[] { '+' });
        var length = spriteIDs.Length;
        var spriteID = string.Empty;

        for (int i = 0; i < length; i++)
        {
            for (int j = 0; j < length; j++)
            {
                for (int k = 0; k < length; k++)
                {
                    if (!i.Equals(j) && !i.Equals(k) && !k.Equals(j))
                    {
                        spriteID = string.Format("{0}+{1}+{2}", spriteIDs[i], spriteIDs[j], spriteIDs[k]);

                        if (GameConst.SpriteIDIsExist(spriteID))
                        {
                            var newIngredient = GameConst.GetIngredientWithSpriteID(spriteID);
                            newIngredient.AddedCost = i1.AddedCost + i2.AddedCost;
                            newIngredient.ExclusiveSprite = i1.ExclusiveSprite || i2.ExclusiveSprite;
                            return newIngredient;
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Equality depends only on Value; names, sprites and costs are ignored.
    /// </summary>
    public bool Equals(Ingredient other)
    {
        return other.Value.Equals(Value);
    }

    /// <summary>
    /// For SpriteId "a+b", configured costs 3 and 5 and an AddedCost of 2, the result is 3 + 5 + 2
    /// = 10.
    /// </summary>
    public int GetFinalCost()
    {
        var cost = 0;
        var ids = SpriteId.Split(new char[] { '+' });

        foreach (var id in ids)
        {
            cost += Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetIngredientPropertieValue(id, "Cost"));
        }

        return cost + AddedCost;
    }
}
