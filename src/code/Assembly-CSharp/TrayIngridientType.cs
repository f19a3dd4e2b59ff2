/// <summary>
/// Names two tray kinds; by default barTray is 0 and JuicerTray is 1.
/// </summary>
public enum TrayIngridientType
{
	barTray,
	JuicerTray
}
