/*
 * An empty marker interface in the Cyvatix.PanelSystem namespace.
 */
namespace Cyvatix.PanelSystem {
    public interface IUiPanel {
    }
}
