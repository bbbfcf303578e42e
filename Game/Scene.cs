// Builds the game's one scene in code, in place of the Unity scene file, which is not written here; the
// art is blank placeholders.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Builds every object in a fixed order, and that order matters: EngineHost.Objects keeps
    /// objects in the order they are made, so Start and Update run in that order each frame, and
    /// FindObjectOfType, GameObject.Find and FindWithTag each return the first match made.
    /// </summary>
    public static void Load()
    {
        // Must come first: it clears the previous scene's objects, instance IDs, coroutines and
        // keys and rereads PlayerPrefs from disk, and every new GameObject adds itself to the list
        // it clears.
        EngineHost.NewScene();
        var forge = Make("ForgeManager").AddComponent<ForgeManager>();
        var profile = Make("PlayerProfileManager").AddComponent<PlayerProfileManager>();
        Make("SaveLoadManager").AddComponent<SaveLoadManager>();
        // The particle is a child of the ForgeManager object, so it is active only while that
        // object is.
        forge.ForgeParticle = Make("Forge Particle", forge.gameObject).AddComponent<ParticleSystem>();
        forge.SuccessColor = new Color(0f, 1f, 0f);
        forge.FailedColor = new Color(1f, 0f, 0f);

        var weapons = Make("Weapons");
        // The tag lets this container be found with FindWithTag; ShopItemList below works the same
        // way, and the shop test walks its rows.
        weapons.tag = "Weapons";
        foreach (var name in new[] { "Dragonborn Sword", "Frost Blade", "Shadow Axe" })
        {
            // Each weapon starts inactive under an active parent, so GameObject.Find skips it
            // until it is turned on.
            var weapon = Make(name, weapons, false);
            // A MaxGlowRate of 20 is the glow size the tests expect from level 10 up.
            weapon.AddComponent<Weapon>().MaxGlowRate = 20;
            Make("Glow", weapon).AddComponent<ParticleSystem>();
        }
        Make("Shop").AddComponent<OpenShop>();
        // Made after the scripts whose state it shows, so that it updates last and each screen shows
        // what its frame changed.
        var ui = Make("UIManager").AddComponent<UIManager>();

        var hud = Make("HUD");
        ui.WeaponInfo_txt = MakeText("Weapon Info", hud);
        ui.TotalCoins_txt = MakeText("Coins", hud);
        ui.UpgradeGems_Quantity_txt = MakeText("Upgrade Gems", hud);
        ui.ImmortalGems_Quantity_txt = MakeText("Immortal Gems", hud);
        ui.LuckyGems_Quantity_txt = MakeText("Lucky Gems", hud);
        ui.EnchantButton = MakeButton("Enchant", hud, forge.StartUpgrade);
        ui.SafeEnchantButton = MakeButton("Safe Enchant", hud, forge.StartSafeUpgrade);
        ui.PlayerProfileButton = MakeButton("Profile", hud, profile.OpenAndClosePlayerProfile);
        MakeButton("Help", hud, profile.OpenHelpPage);
        ui.rewardedAdsButton = MakeButton("Rewarded Ad", hud, forge.ShowRewardedAd);
        // Listeners run in the order they were added, so the ad is shown before the button hides
        // itself.
        ui.rewardedAdsButton.onClick.AddListener(() => ui.rewardedAdsButton.gameObject.SetActive(false));
        // Starts hidden: Host.Screen lists only active buttons, and the click command cannot find
        // it until it is shown.
        ui.rewardedAdsButton.gameObject.SetActive(false);

        // Pages and dialogs are inactive root objects whose children are made active, so each
        // child shows only while its page does, because activeInHierarchy checks the whole parent
        // chain.
        ui.SliderBG = Make("Slider BG", null, false);
        ui.forgeSlider = Make("Forge Slider", ui.SliderBG).AddComponent<Slider>();

        ui.ForgeInfoPanel = Make("Forge Info Panel", null, false);
        ui.forgeIcon = Make("Forge Icon", ui.ForgeInfoPanel).AddComponent<Image>();
        ui.Info_txt = MakeText("Info", ui.ForgeInfoPanel);
        MakeButton("Close Info", ui.ForgeInfoPanel, forge.ClosePanel);
        // Named blank sprites; nothing draws them.
        ui.SuccessIcon = new Sprite { name = "Success Icon" };
        ui.FailedIcon = new Sprite { name = "Failed Icon" };

        ui.PlayerProfilePanel = Make("Player Profile Panel", null, false);
        ui.PlayerName_txt = MakeText("Player Name", ui.PlayerProfilePanel);
        ui.SuccessfullUpgrades_txt = MakeText("Successful Upgrades", ui.PlayerProfilePanel);
        ui.HighestUpgrade_txt = MakeText("Highest Upgrade", ui.PlayerProfilePanel);
        ui.EquippedWeapon_txt = MakeText("Equipped Weapon", ui.PlayerProfilePanel);

        ui.HelpPage = Make("Help Page", null, false);
        MakeText("Help Text", ui.HelpPage).text = "Enchant spends an upgrade gem to try for +1; above +3 a failure drops the weapon to +0.\n"
            + "Safe Enchant also spends an immortal gem, and a failure keeps the level. Lucky gems raise the success rate.\n"
            + "Tap the shop to buy gems and weapons with the coins that forging earns.";
        MakeButton("Close Help", ui.HelpPage, profile.CloseHelp);

        ui.ShopPage = Make("Shop Page", null, false);
        ui.Shop_PlayerTotalCoins_txt = MakeText("Shop Coins", ui.ShopPage);
        MakeButton("Close Shop", ui.ShopPage, ui.CloseShop);
        var content = Make("Content", ui.ShopPage);
        content.tag = "ShopItemList";
        foreach (var (item, price, equipable) in new[] { ("Upgrade Gem", 100, false), ("Lucky Gem", 300, false), ("Immortal Gem", 500, false),
            ("Dragonborn Sword", 0, true), ("Frost Blade", 1500, true), ("Shadow Axe", 3000, true) })
        {
            var row = Make(item + " Row", content);
            // The frame is made before the entry, so child 0 of each row is the frame and child 1
            // is the Buy entry, which the shop test reads with GetChild(1).
            Make("Frame", row).AddComponent<Image>();
            var entry = Make("Buy " + item, row);
            var buyItem = entry.AddComponent<BuyItem>();
            // The listener only runs on a click, and every click comes after Load returns, so the
            // fields set below are in place before Buy can run.
            entry.AddComponent<Button>().onClick.AddListener(buyItem.Buy);
            buyItem.ItemName = item;
            buyItem.Price = price;
            buyItem.isEquipable = equipable;
            buyItem.Icon = new Sprite { name = item + " Icon" };
            buyItem.itemIcon = Make("Icon", entry).AddComponent<Image>();
            buyItem.name_txt = MakeText("Name", entry);
            buyItem.price_txt = MakeText("Price", entry);
        }

        ui.WarningDialog = Make("Warning Dialog", null, false);
        // FindObjectOfType skips inactive objects and the dialog starts inactive, so the forge
        // gets the dialog's component directly as a field.
        forge.warningDialog = ui.WarningDialog.AddComponent<WarningDialogManager>();
        forge.warningDialog.Message_txt = MakeText("Message", ui.WarningDialog);
        ui.WarningDialog_Ok = MakeButton("OK", ui.WarningDialog, forge.warningDialog.WatchVideo);
        MakeButton("Close Warning", ui.WarningDialog, forge.warningDialog.CloseWarningDialog);
    }

    /// <summary>
    /// A null parent makes a root object. SetActive sets only the object's own flag; whether it
    /// counts as active also depends on every parent.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var made = new GameObject(name);
        made.transform.SetParent(parent?.transform);
        made.SetActive(active);
        return made;
    }

    static Text MakeText(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

    /// <summary>
    /// A listener added here runs only through the host's click command, which ignores buttons
    /// whose interactable is false.
    /// </summary>
    static Button MakeButton(string name, GameObject parent, UnityAction onClick)
    {
        var button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }
}
