using Xunit;
using static Play;

public class GameTests
{
    [Fact]
    public void NewGameStartsWithTheStartingStock()
    {
        NewGame();
        var screen = Host.Screen();
        Assert.Contains("Weapon Info: Dragonborn Sword\n", screen);
        Assert.Contains("Coins: 1,000", screen);
        Assert.Contains("Upgrade Gems: 10x", screen);
        Assert.Contains("Immortal Gems: 0x", screen);
        Assert.Contains("Lucky Gems: 0x", screen);
        Assert.Equal("New Player", Profile.PlayerName);
        Assert.Equal(0, Profile.ItemUpgradeLevel);
        Assert.True(Profile.EquippedWeapon.activeInHierarchy);
    }
}
