/*
 * Holds the scene's UI references for the forge, shop, profile and warning screens, and rewrites
 * the profile and weapon texts every frame from PlayerProfileManager. Forge, shop and profile
 * scripts find this component and read or toggle its fields directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject ForgeInfoPanel;
    public Image forgeIcon;
    public Text Info_txt;
    public Text WeaponInfo_txt;
    public Text Shop_PlayerTotalCoins_txt;
    public Sprite SuccessIcon;
    public Sprite FailedIcon;
    public GameObject SliderBG;
    public Slider forgeSlider;
    
    public Button EnchantButton;
    public Button SafeEnchantButton;
    public Button PlayerProfileButton;

    public GameObject PlayerProfilePanel;
    public GameObject HelpPage;

    public GameObject ShopPage;

    public GameObject WarningDialog;
    public Button WarningDialog_Ok;

    public Button rewardedAdsButton;

    PlayerProfileManager playerProfile;
    public Text PlayerName_txt;
    public Text TotalCoins_txt;
    public Text SuccessfullUpgrades_txt;
    public Text HighestUpgrade_txt;
    public Text EquippedWeapon_txt;
    public Text UpgradeGems_Quantity_txt;
    public Text ImmortalGems_Quantity_txt;
    public Text LuckyGems_Quantity_txt;

    void Start()
    {
        playerProfile = FindObjectOfType<PlayerProfileManager>();
        forgeSlider.minValue = 0;
        // ForgeManager adds Time.deltaTime to the slider each frame during its three-second forge
        // wait, so a maximum of 3 makes the bar fill as the wait ends.
        forgeSlider.maxValue = 3f;
    }

    public void CloseShop()
    {
        GameObject.FindObjectOfType<UIManager>().ShopPage.SetActive(false);
        FindObjectOfType<SaveLoadManager>().SaveData();
    }

    void Update()
    {
        // The suffix is chosen by the weapon's copied level but shows the profile's level, e.g.
        // profile level 4 reads as the name followed by +4; at level 0 only the name shows.
        if (playerProfile.EquippedWeapon != null && playerProfile.EquippedWeapon.GetComponent<Weapon>().ItemUpgradeLevel > 0)
        {
            WeaponInfo_txt.text = ("<color=#B58D38><size=35>" + FindObjectOfType<PlayerProfileManager>().EquippedWeapon.name + "</size></color>" + "<color=#B58D38><size=35>" + " +" + playerProfile.ItemUpgradeLevel + " " + "</size></color>");
        }
        else if (playerProfile.EquippedWeapon != null)
        {
            WeaponInfo_txt.text = ("<color=#B58D38><size=35>" + FindObjectOfType<PlayerProfileManager>().EquippedWeapon.name + "</size></color>");
        }

        PlayerName_txt.text = playerProfile.PlayerName;
        // "N0" rounds to a whole number with the current culture's group separators, e.g. 12345.6
        // becomes 12,346 in English.
        TotalCoins_txt.text = playerProfile.TotalCoins.ToString("N0");
        Shop_PlayerTotalCoins_txt.text = playerProfile.TotalCoins.ToString("N0");
        
        // With no equipped weapon, the weapon texts keep whatever they last showed.
        if (playerProfile.EquippedWeapon != null)
        {
            EquippedWeapon_txt.text = ("Equipped Weapon: " + playerProfile.EquippedWeapon.name);
        }

        SuccessfullUpgrades_txt.text = ("Successfull Upgrades: " + playerProfile.SuccessfullUpgrade);

        HighestUpgrade_txt.text = ("Highest Upgrades: +" + playerProfile.HighestUpgrade);

        // Gem counts show as the number followed by x, e.g. 3x.
        UpgradeGems_Quantity_txt.text = (playerProfile.UpgradeGems_Quantity + "x");
        ImmortalGems_Quantity_txt.text = (playerProfile.ImmortalGems_Quantity + "x");
        LuckyGems_Quantity_txt.text = ( playerProfile.LuckyGems_Quantity + "x");
    }
}
