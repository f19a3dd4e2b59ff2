/*
 * Pairs a tray with the ingredient placed on it and the tray's kind, and is sent as notification
 * data.
 */
using UnityEngine;

public class TrayIngridient
{
	public TrayIngridient(TrayObject trayObject, Ingredient ingredient, TrayIngridientType trayType)
	{
		this.Tray = trayObject;
		this.Ingredient = ingredient;
		this.TrayType = trayType;
	}

	public TrayObject Tray;

	public Ingredient Ingredient;

	public TrayIngridientType TrayType;
}
