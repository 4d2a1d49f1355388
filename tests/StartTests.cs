using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoginShowsAndGuestEntryListsTheUpcomingMatches()
    {
        using var app = new AppHarness();
        string login = app.Show();
        Assert.StartsWith("scene: SceneLogin", login);
        Assert.Contains("button Panel_Login/btnGuest", login);
        Assert.Contains("button Panel_Login/btnWeChat", login);

        app.Run("click Panel_Login/btnGuest");
        string game = app.Show();
        Assert.StartsWith("scene: SceneGame", game);
        const string row = "Panel_Game/gameWatch/listScrollRect/content/TeamMatchGridItem(Clone)";
        Assert.Equal(20, Regex.Matches(game, Regex.Escape("text " + row) + @"\[\d+\]/txtGameState = 预计比数").Count);
        Assert.Contains("text " + row + "[0]/txtSlashNumR = 2", game);
        Assert.Empty(app.Errors);
    }
}
