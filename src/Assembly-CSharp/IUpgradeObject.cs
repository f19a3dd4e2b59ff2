/// <summary>
/// Sets an object up fully or as a preview, and shows an upgrade value.
/// </summary>
public interface IUpgradeObject
{
    void Init();

    void PreviewInit();

    void ShowUpgrade(UpgradeValue upgradeValue);
}
