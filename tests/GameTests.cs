/*
 * Plays the game end to end in Host.Do's command syntax, with every test opening on Play's NewGame
 * and reading state from Profile, Host.Screen and PlayerPrefs. Restart is used where a test checks
 * what survives a reload of the saved state. Random outcomes are pinned by giving Seed a condition
 * on the next UnityEngine.Random draws, and the expected rates come from tables written in the
 * tests. Debug.isDebugBuild is static engine state, so the one test that turns it off turns it
 * back on.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;
using Random = UnityEngine.Random;

/// <summary>One test a job of shared/JOBS.md, in its order, driven through the scene's buttons, taps and keys.</summary>
public class GameTests
{
    [Fact]
    public void NewGameStartsWithTheStartingStock()
    {
        NewGame();
        var screen = Host.Screen();
        // The newline right after the name means the text ends there, so a level 0 weapon shows no
        // "+0", unlike the "+2" of the HUD test; Screen uses AppendLine, so this also assumes "\n"
        // line endings.
        Assert.Contains("Weapon Info: Dragonborn Sword\n", screen);
        Assert.Contains("Coins: 1,000", screen);
        Assert.Contains("Upgrade Gems: 10x", screen);
        Assert.Contains("Immortal Gems: 0x", screen);
        Assert.Contains("Lucky Gems: 0x", screen);
        Assert.Equal("New Player", Profile.PlayerName);
        Assert.Equal(0, Profile.ItemUpgradeLevel);
        Assert.Equal(new[] { "Dragonborn Sword" }, ActiveWeapons());
    }

    [Fact]
    public void QuitSavesAndTheNextStartRestores()
    {
        NewGame();
        Profile.TotalCoins = 2000;
        // Buying the Frost Blade takes 1,500 of the 2,000 coins. By the rate table below, level 0
        // succeeds with a rate of 1, so "wait 3" ends on +1 with one of the ten upgrade gems
        // spent.
        Do("tap Shop", "click Buy Frost Blade", "click Close Shop", "click Enchant", "wait 3");
        var coins = Profile.TotalCoins;
        Do("quit");
        // A non-empty sysTime shows that quitting wrote to PlayerPrefs.
        Assert.NotEqual("", PlayerPrefs.GetString("sysTime"));
        Restart();
        // The expected tuple is 10 - 1 = 9 gems, with level, successful upgrades and highest
        // upgrade each at 1 from the one success.
        Assert.Equal((coins, 9, 1, 1, 1), (Profile.TotalCoins, Profile.UpgradeGems_Quantity, Profile.ItemUpgradeLevel, Profile.SuccessfullUpgrade, Profile.HighestUpgrade));
        Assert.Equal("Frost Blade", Profile.EquippedWeapon.name);
        Assert.Equal(new[] { "Frost Blade" }, ActiveWeapons());
    }

    [Fact]
    public void ForgeTakesItsGemsAtOnceAndSucceedsAfterThreeSeconds()
    {
        NewGame();
        Profile.LuckyGems_Quantity = 1;
        // Random.Range(80, 151) gives 80 to 150, which matches the 1080 to 1150 coin range checked
        // below.
        Seed(() => Random.value <= 1f && Random.Range(80, 151) > 0 && Random.Range(0, 4) == 3 && Random.Range(0, 5) == 1);
        Do("click Enchant", "wait 1.5");
        Assert.Equal((9, 0), (Profile.UpgradeGems_Quantity, Profile.LuckyGems_Quantity));
        // The click's frame plus the wait's 48 frames and one more make 50 frames of 1/32 s, which
        // is 1.5625 s; the host's 0.0 format prints 1.6, against a maximum of 3.
        Assert.Contains("Forge Slider: 1.6 / 3", Host.Screen());
        Assert.Contains("[Enchant (off)] [Safe Enchant (off)] [Profile (off)]", Host.Screen());
        // With its default placement, the Advertisement stub's Show logs "Ad shown: video" through
        // Debug.Log to the console.
        Assert.Contains("Ad shown: video", Logged("wait 1.5"));
        Assert.Equal(1, Profile.ItemUpgradeLevel);
        Assert.InRange(Profile.TotalCoins, 1080, 1150);
        Assert.Contains($"Info: SUCCESS (+{Profile.TotalCoins - 1000} Coins)", Host.Screen());
        Assert.Contains("[Enchant] [Safe Enchant] [Profile] [Help] [Rewarded Ad]", Host.Screen());
        Assert.False(Active("Slider BG"));
        Profile.LuckyGems_Quantity = 1;
        // At +1 the plain rate is 0.95 and the lucky rate 0.9975, so a draw in between expects +2
        // only because a lucky gem was held.
        Seed(() => Random.value is > 0.95f and <= 0.9975f);
        Do("click Close Info", "click Enchant", "wait 3");
        Assert.Equal(2, Profile.ItemUpgradeLevel);
    }

    [Fact]
    public void SafeForgeKeepsTheLevelOnFailureAndPaysMoreOnSuccess()
    {
        NewGame();
        Profile.ItemUpgradeLevel = 5;
        Profile.ImmortalGems_Quantity = 2;
        Profile.LuckyGems_Quantity = 1;
        // At +5 the lucky rate is 0.4515, so a draw above 0.9 expects a failure.
        Seed(() => Random.value > 0.9f);
        // With "wait 0", Math.Round(0) runs no loop frames, so only Do's own closing frame runs
        // before the click.
        Do("wait 0", "click Safe Enchant");
        Assert.Equal((9, 1, 0), (Profile.UpgradeGems_Quantity, Profile.ImmortalGems_Quantity, Profile.LuckyGems_Quantity));
        Do("wait 3");
        Assert.Contains("Info: FAILED! (Immortal Gem Used.)", Host.Screen());
        Assert.Equal(5, Profile.ItemUpgradeLevel);
        Profile.LuckyGems_Quantity = 1;
        // The draw lies between the plain +5 rate of 0.43 and the lucky rate of 0.4515, so the
        // success depends on the lucky gem.
        Seed(() => Random.value is > 0.43f and <= 0.4515f);
        Do("click Close Info", "click Safe Enchant", "wait 3");
        Assert.Equal(6, Profile.ItemUpgradeLevel);
        Assert.InRange(Profile.TotalCoins, 1250, 1500);
        Assert.Contains($"Info: SUCCESS (+{Profile.TotalCoins - 1000} Coins)", Host.Screen());
    }

    [Fact]
    public void SuccessRateAndGlowFollowTheLevelAndLuckyGems()
    {
        NewGame();
        float[] plain = { 1f, 0.95f, 0.82f, 0.75f, 0.66f, 0.43f, 0.29f, 0.19f, 0.13f, 0.08f, 0.05f, 0.01f, 0.01f };
        // Each lucky rate is the plain rate times 1.05, in float arithmetic, and level 0 stays at
        // 1. For example, 0.82 becomes 0.861 and 0.29 becomes 0.30449998.
        float[] lucky = { 1f, 0.9975f, 0.861f, 0.7875f, 0.693f, 0.4515f, 0.30449998f, 0.1995f, 0.1365f, 0.084f, 0.052500002f, 0.0105f, 0.0105f };
        var forge = Object.FindObjectOfType<ForgeManager>();
        var glow = Profile.EquippedWeapon.GetComponent<Weapon>().GlowParticle;
        for (var level = 0; level <= 12; level++)
        {
            Profile.ItemUpgradeLevel = level;
            Profile.LuckyGems_Quantity = 0;
            EngineHost.Frame();
            Assert.Equal(plain[level], forge.SuccessRate);
            // The glow grows by a tenth of the scene's MaxGlowRate of 20 per level and stops at
            // level 10. For example, level 5 gives 10 and level 12 gives 20.
            Assert.Equal(20f * System.Math.Min(level, 10) / 10, glow.startSize);
            Profile.LuckyGems_Quantity = 1;
            EngineHost.Frame();
            Assert.Equal(lucky[level], forge.SuccessRate);
        }
    }

    [Fact]
    public void CloseInfoClosesTheForgeInfoPanel()
    {
        NewGame();
        Object.FindObjectOfType<UIManager>().ForgeInfoPanel.SetActive(true);
        Do("click Close Info");
        Assert.False(Active("Forge Info Panel"));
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

        // With no immortal gems, the warning's OK is turned off, and the host ignores clicks on a
        // button that is not interactable, so the dialog stays open with OK shown as off.
        Do("click Safe Enchant", "click OK");
        Assert.Contains("[OK (off)]", Host.Screen());
        // Close Warning turns OK back on. That is why the next warning, from an ordinary Enchant,
        // shows [OK].
        Do("click Close Warning", "tap Shop");
        Assert.True(Active("Shop Page"));
        Do("click Close Shop");
        Profile.UpgradeGems_Quantity = 0;
        Do("click Enchant");
        Assert.Contains("[OK]", Host.Screen());
        Restart();
        // The three gems that the first OK gave are still there after a restart.
        Assert.Equal(3, Profile.UpgradeGems_Quantity);
    }

    [Fact]
    public void RewardedAdButtonGivesGemsAndHidesItself()
    {
        NewGame();
        Object.FindObjectOfType<UIManager>().rewardedAdsButton.gameObject.SetActive(true);
        Do("click Rewarded Ad");
        // Expected: the starting 10 gems plus 3 from the ad make 13.
        Assert.Equal(13, Profile.UpgradeGems_Quantity);
        Assert.False(Active("Rewarded Ad"));
    }

    [Fact]
    public void ShopOpensOnTapAndSavesOnClose()
    {
        NewGame();
        Do("tap Shop");
        Assert.True(Active("Shop Page"));
        Profile.TotalCoins = 1234;
        Do("click Close Shop");
        Assert.False(Active("Shop Page"));
        Restart();
        Assert.Equal(1234, Profile.TotalCoins);
    }

    [Fact]
    public void ShopRowsShowIconNameAndPrice()
    {
        NewGame();
        Do("tap Shop");
        Assert.Contains("Name: Upgrade Gem\nPrice: 100\nName: Lucky Gem\nPrice: 300\nName: Immortal Gem\nPrice: 500\n"
            + "Name: Dragonborn Sword\nPrice: Equipped\nName: Frost Blade\nPrice: 1,500\nName: Shadow Axe\nPrice: 3,000\n", Host.Screen());
        // Iterating a Transform goes through a copy of its children, one per shop row in build
        // order.
        foreach (Transform row in GameObject.FindWithTag("ShopItemList").transform)
        {
            var item = row.GetChild(1).GetComponent<BuyItem>();
            Assert.Same(item.Icon, item.itemIcon.sprite);
        }
    }

    [Fact]
    public void GemsAreBoughtWhileCoinsLast()
    {
        NewGame();
        Profile.TotalCoins = 700;
        // 700 coins buy two lucky gems at 300 each and leave 100, which is short of the 500 an
        // immortal gem costs.
        Assert.Contains("Not enough gold!", Logged("tap Shop", "click Buy Lucky Gem", "click Buy Lucky Gem", "click Buy Immortal Gem"));
        Assert.Equal((100f, 2, 0), (Profile.TotalCoins, Profile.LuckyGems_Quantity, Profile.ImmortalGems_Quantity));
        Do("click Buy Upgrade Gem");
        // The last 100 coins buy an upgrade gem, which takes the count from 10 to 11.
        Assert.Equal((0f, 11), (Profile.TotalCoins, Profile.UpgradeGems_Quantity));
    }

    [Fact]
    public void BuyingAWeaponEquipsItAlone()
    {
        NewGame();
        Profile.TotalCoins = 2000;
        Do("tap Shop", "click Buy Frost Blade");
        // The Frost Blade costs 1,500, so 2,000 coins leave 500.
        Assert.Equal(500, Profile.TotalCoins);
        Assert.Equal(1, PlayerPrefs.GetInt("Frost Blade"));
        Assert.Equal("Frost Blade", Profile.EquippedWeapon.name);
        Assert.Equal(new[] { "Frost Blade" }, ActiveWeapons());
        Assert.Contains("Name: Frost Blade\nPrice: Equipped\n", Host.Screen());
    }

    [Fact]
    public void ABoughtWeaponStaysBoughtAcrossARestartAndEquipsForFree()
    {
        NewGame();
        Profile.TotalCoins = 2000;
        // The Dragonborn Sword's price is 0, so buying it back equips it again without spending
        // coins.
        Do("tap Shop", "click Buy Frost Blade", "click Buy Dragonborn Sword", "click Close Shop");
        Restart();
        Do("tap Shop");
        Assert.Contains("Name: Frost Blade\nPrice: Equip\n", Host.Screen());
        // After the restart, the Frost Blade is already owned, so equipping it leaves the 500
        // coins untouched.
        Do("click Buy Frost Blade");
        Assert.Equal(500, Profile.TotalCoins);
        Assert.Equal(new[] { "Frost Blade" }, ActiveWeapons());
        Assert.Contains("Name: Dragonborn Sword\nPrice: Equip\nName: Frost Blade\nPrice: Equipped\n", Host.Screen());
    }

    [Fact]
    public void ProfileReloadsTheSaveAndShowsThePlayer()
    {
        NewGame();
        Do("click Enchant", "wait 3", "click Close Info");
        Profile.PlayerName = "Unsaved";
        // The name changed in memory should not show: the test expects the panel to show the saved
        // "New Player".
        Do("click Profile");
        var screen = Host.Screen();
        Assert.Contains("Player Name: New Player", screen);
        // The spelling follows what the profile panel writes, not the name of its object.
        Assert.Contains("Successfull Upgrades: 1", screen);
        Assert.Contains("Highest Upgrades: +1", screen);
        Assert.Contains("Equipped Weapon: Dragonborn Sword", screen);
        Do("click Profile");
        Assert.False(Active("Player Profile Panel"));
    }

    [Fact]
    public void HelpOpensAndCloses()
    {
        NewGame();
        Do("click Help");
        Assert.True(Active("Help Page"));
        Do("click Close Help");
        Assert.False(Active("Help Page"));
    }

    [Fact]
    public void DeveloperKeysGiveStuffAndReset()
    {
        NewGame();
        Do("key U");
        Restart();
        // The U key's stock is checked after a restart, so this also tests that it was saved.
        Assert.Equal(("GameMaster", 101000f, 60, 50, 50), (Profile.PlayerName, Profile.TotalCoins, Profile.UpgradeGems_Quantity, Profile.LuckyGems_Quantity, Profile.ImmortalGems_Quantity));
        Profile.ItemUpgradeLevel = 4;
        Do("tap Shop", "click Buy Frost Blade", "click Close Shop", "key R");
        Restart();
        Assert.Equal(("New Player", 1000f, 10, 0, 0, 0), (Profile.PlayerName, Profile.TotalCoins, Profile.UpgradeGems_Quantity, Profile.LuckyGems_Quantity, Profile.ImmortalGems_Quantity, Profile.ItemUpgradeLevel));
        Assert.Equal("Dragonborn Sword", Profile.EquippedWeapon.name);
        Assert.Equal(0, PlayerPrefs.GetInt("Frost Blade"));
        Profile.TotalCoins = 5;
        // A release build should ignore both developer keys, so the coins stay at 5. The flag is
        // static, so it is set back at once for the tests that follow.
        Debug.isDebugBuild = false;
        Do("key U", "key R");
        Debug.isDebugBuild = true;
        Assert.Equal(("New Player", 5f), (Profile.PlayerName, Profile.TotalCoins));
    }

    [Fact]
    public void HudFollowsTheProfile()
    {
        NewGame();
        Profile.ItemUpgradeLevel = 2;
        Profile.TotalCoins = 4321;
        Profile.LuckyGems_Quantity = 7;
        Do("wait 0");
        // A single "wait 0" frame is enough for the HUD to show profile values that were set
        // directly.
        Assert.Contains("Weapon Info: Dragonborn Sword +2\nCoins: 4,321\nUpgrade Gems: 10x\nImmortal Gems: 0x\nLucky Gems: 7x", Host.Screen());
    }
}
