/*
 * Holds one combo event's position, repeat count, action type and client; ComboManager fills it
 * field by field and posts it with its notifications.
 */
using UnityEngine;

public class DataCombo
{
    public Vector3 Position;
    public int ValueCombo;
    public ComboManager.ActionTypes ActionTypes;
    public ClientController ClientController;

    public DataCombo()
    {
    }

    public DataCombo(Vector3 Position, int ValueCombo, ComboManager.ActionTypes ActionTypes, ClientController ClientController)
    {
        this.Position = Position;
        this.ValueCombo = ValueCombo;
        this.ActionTypes = ActionTypes;
        this.ClientController = ClientController;
    }
}
