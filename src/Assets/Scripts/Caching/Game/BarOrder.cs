/*
 * Holds one bar request: the ingredient, a time value, the component that sent it and the order
 * type. Every setter is private, so all four are fixed by the constructor.
 */
using UnityEngine;

public class BarOrder
{
    public OrderType OrderType { get; private set; }

    public Ingredient Ingredient { get; private set; }

    public float Time { get; private set; }

    public Component Sender { get; private set; }

    public BarOrder(Ingredient ingredient, float time, Component sender, OrderType orderType)
    {
        Ingredient = ingredient;
        Time = time;
        Sender = sender;
        OrderType = orderType;
    }
}
