// The panel library's own example (--panels): a page of two panels opened and closed through UiController.
using Xunit;

public class PanelsTests
{
    [Fact]
    public void ThePageOpensAndClosesAndReportsItsStateOnTheWay()
    {
        using var run = new GameRun();
        string output = run.PlayWith(["--panels"], "wait 2", "show Canvas");
        Assert.Equal("opening: page Main open False, opening True, closing False\n"
            + "PanelLeft opened\nPanelRight opened\n"
            + "after open: page Main open True, opening False, closing False\n"
            + "open: page Main open True, opening False, closing False\n"
            + "closing: page Main open True, opening False, closing True\n"
            + "PanelLeft closed\nPanelRight closed\n"
            + "after close: page Main open False, opening False, closing False\n"
            + "closed: page Main open False, opening False, closing False\n"
            + "Canvas\n", output);
    }
}
