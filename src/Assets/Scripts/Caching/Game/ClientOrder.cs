/*
 * One ingredient a customer wants, plus a Revealed flag that starts false.
 */
using UnityEngine;

public class ClientOrder
{
    public Ingredient ingredient { get; private set; }

    public bool Revealed { get; set; }

    public ClientOrder(Ingredient _ingredient)
    {
        ingredient = _ingredient;
        Revealed = false;
    }
}
