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

    [Fact]
    public void WarningDialogOkGivesGemsForAVideoAndCloseTurnsOkBackOn()
    {
        NewGame();
        Profile.UpgradeGems_Quantity = 0;
        Do("click Enchant");
        Assert.Contains("Message: You don't have any Upgrade gems!", Host.Screen());
        Do("click OK");
        Assert.False(Active("Warning Dialog"));
        Assert.Equal(3, Profile.UpgradeGems_Quantity);

        Do("click Safe Enchant", "click OK");
        Assert.Contains("[OK (off)]", Host.Screen());
        Do("click Close Warning", "tap Shop");
        Assert.True(Active("Shop Page"));
        Do("click Close Shop");
        Profile.UpgradeGems_Quantity = 0;
        Do("click Enchant");
        Assert.Contains("[OK]", Host.Screen());
        Restart();
        Assert.Equal(3, Profile.UpgradeGems_Quantity);
    }

    [Fact]
    public void RewardedAdButtonGivesGemsAndHidesItself()
    {
        NewGame();
        UnityEngine.Object.FindObjectOfType<UIManager>().rewardedAdsButton.gameObject.SetActive(true);
        Do("click Rewarded Ad");
        Assert.Equal(13, Profile.UpgradeGems_Quantity);
        Assert.False(Active("Rewarded Ad"));
    }
}
