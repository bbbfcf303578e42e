/*
 * Tests start a fresh game through Play's helpers, set profile fields directly, run click, tap and
 * wait commands through the host, then check screen text and profile state. Each test calls
 * NewGame first so it gets its own temporary data folder. The save test writes a file there and
 * calls Restart so the game loads it.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Play;
using Random = UnityEngine.Random;

/// <summary>The rules and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void AFailedForgeAboveThreeFallsToZeroAndAtThreeKeepsTheLevel()
    {
        NewGame();
        foreach (var (level, after) in new[] { (3, 3), (4, 0) })
        {
            Profile.ItemUpgradeLevel = level;
            // Seed sets Random to the first seed whose first Random.value is above 0.9, the draw
            // this test expects to fail the forge.
            Seed(() => Random.value > 0.9f);
            Do("wait 0", "click Enchant", "wait 3");
            Assert.Contains("Info: FAILED\n", Host.Screen());
            Assert.Equal(after, Profile.ItemUpgradeLevel);
            Assert.Equal(after, Profile.EquippedWeapon.GetComponent<Weapon>().ItemUpgradeLevel);
            Do("click Close Info");
        }
    }

    [Fact]
    public void NeitherForgeStartsWithoutItsGemsAndNothingIsSpent()
    {
        NewGame();
        Profile.UpgradeGems_Quantity = 0;
        Profile.LuckyGems_Quantity = 1;
        Profile.ImmortalGems_Quantity = 1;
        Do("click Enchant", "click Close Warning", "click Safe Enchant");
        Assert.Contains("Message: You don't have any Upgrade gems!", Host.Screen());
        // One tuple compare checks all three gem counts, so a refused forge must leave each one
        // unchanged.
        Assert.Equal((0, 1, 1), (Profile.UpgradeGems_Quantity, Profile.LuckyGems_Quantity, Profile.ImmortalGems_Quantity));
        Profile.UpgradeGems_Quantity = 1;
        Profile.ImmortalGems_Quantity = 0;
        Do("click Close Warning", "click Safe Enchant", "wait 3");
        Assert.Contains("Message: You don't have any Immortal gems!", Host.Screen());
        Assert.Equal((1, 1, 0), (Profile.UpgradeGems_Quantity, Profile.LuckyGems_Quantity, Profile.ImmortalGems_Quantity));
        Assert.False(Active("Forge Info Panel"));
    }

    [Fact]
    public void ShopStaysShutWhileTheProfileHelpOrWarningIsOpen()
    {
        NewGame();
        // Each pair opens an overlay, tries the shop, then closes it. Profile opens and closes
        // with the same click.
        foreach (var (open, close) in new[] { ("click Profile", "click Profile"), ("click Help", "click Close Help"), ("click Safe Enchant", "click Close Warning") })
        {
            Do(open, "tap Shop");
            Assert.False(Active("Shop Page"));
            Do(close);
        }
        // With every overlay closed, the same tap now opens the shop.
        Do("tap Shop");
        Assert.True(Active("Shop Page"));
    }

    [Fact]
    public void ASaveWhoseWeaponIsGoneEquipsTheDragonbornSword()
    {
        NewGame();
        // Restart reads this save from the same data folder. The name and coins load, but the
        // weapon entry with instanceID 0 gives way to the default sword.
        File.WriteAllText(Path.Combine(EngineHost.DataPath, "playerData.dat"), "{\"PlayerName\":\"Saved\",\"TotalCoins\":5,\"EquippedWeapon\":{\"instanceID\":0}}");
        Restart();
        Assert.Equal(("Saved", 5f), (Profile.PlayerName, Profile.TotalCoins));
        Assert.Equal("Dragonborn Sword", Profile.EquippedWeapon.name);
        Assert.Equal(new[] { "Dragonborn Sword" }, ActiveWeapons());
    }
}
