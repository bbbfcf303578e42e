using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Runs the forge: takes gems, waits three seconds, rolls against SuccessRate, and updates the rate
/// every frame from the current level and lucky gem count.
/// </summary>
public class ForgeManager : MonoBehaviour
{
    bool forgeProcessStarted = false;
    public ParticleSystem ForgeParticle;
    [HideInInspector] public float SuccessRate = 1f;
    UIManager uiManager;
    PlayerProfileManager playerProfile;
    public WarningDialogManager warningDialog;
    public Color SuccessColor;
    public Color FailedColor;

    void Start()
    {
        uiManager = FindObjectOfType<UIManager>();
        playerProfile = FindObjectOfType<PlayerProfileManager>();
    }

    /// <summary>
    /// Shows an interstitial only if one is loaded; otherwise the forge goes on with no ad.
    /// </summary>
    public void ShowDefaultAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Shows a rewarded video only if one is loaded, and gives 3 upgrade gems for it.
    /// </summary>
    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show("rewardedVideo");
            playerProfile.GetStuffs(0, 3, 0, 0); //Give upgrade gems and save.
        }
    }

    #region UI_Functions
    public void ClosePanel() //Closes upgrade info panel.
    {
        uiManager.ForgeInfoPanel.SetActive(false);
    }
    #endregion

    #region Forge_Functions
    /// <summary>
    /// The coroutine only yields after its first frame of work, so the gems are taken before the
    /// roll happens three seconds later.
    /// </summary>
    public void StartUpgrade() //Upgard item with paying a upgrade gem.
    {
        if (playerProfile.UpgradeGems_Quantity > 0) //If player has upgrage gem.
        {
            StartCoroutine(UpgradeWithDelay()); //Start forge.
            playerProfile.UpgradeGems_Quantity -= 1; //Pay a gem.

            // A lucky gem is spent on every forge while any are held; the roll keeps the boosted
            // rate that the forge began with, even when this was the last one.
            if (playerProfile.LuckyGems_Quantity > 0) //If player has lucky gem.
            {
                playerProfile.LuckyGems_Quantity -= 1; //Pay a gem.
                FindObjectOfType<SaveLoadManager>().SaveData(); //Save.
            }

            FindObjectOfType<SaveLoadManager>().SaveData(); //Save.
        }
        else
        {
            warningDialog.gameObject.SetActive(true);
            warningDialog.ShowWarningDialog("You don't have any Upgrade gems! \n\n★Do you want to watch a video to get Upgrade gems?");
        }

    }

    /// <summary>
    /// The immortal gem is checked first, yet both gems are needed; without an upgrade gem nothing
    /// is spent.
    /// </summary>
    public void StartSafeUpgrade() //Upgard item safely with paying a Immortal gem.
    {
        if (playerProfile.ImmortalGems_Quantity > 0) //If player has Immortal gem.
        {
            if (playerProfile.UpgradeGems_Quantity > 0) //If player has upgrade gem.
            {
                playerProfile.ImmortalGems_Quantity -= 1; //Pay a gem.
                FindObjectOfType<SaveLoadManager>().SaveData(); //Save.

                StartCoroutine(Safe_UpgradeWithDelay()); //Start forge.
                playerProfile.UpgradeGems_Quantity -= 1; //Pay a gem.
                FindObjectOfType<SaveLoadManager>().SaveData(); //Save.

                if (playerProfile.LuckyGems_Quantity > 0) //If player has lucky gem.
                {
                    playerProfile.LuckyGems_Quantity -= 1; //Pay a gem.
                    FindObjectOfType<SaveLoadManager>().SaveData(); //Save.
                }
            }
            else
            {
                warningDialog.gameObject.SetActive(true);
                warningDialog.ShowWarningDialog("You don't have any Upgrade gems! \n\n★Do you want to watch a video to get Upgrade gems?");
            }
        }
        else
        {
            warningDialog.gameObject.SetActive(true);
            // The OK button is turned off here because this dialog has nothing for it to offer;
            // the dialog code is expected to handle it being off.
            uiManager.WarningDialog_Ok.interactable = false;
            warningDialog.ShowWarningDialog("You don't have any Immortal gems! \n\nYou can buy from the shop.");
        }
    }

    /// <summary>
    /// Same timing as UpgradeWithDelay, but calls Safe_UpgradeItem, which never lowers the level on
    /// failure.
    /// </summary>
    IEnumerator Safe_UpgradeWithDelay() //Timing for safe upgrade.
    {
        var startRate = SuccessRate; //Rate before the gems are paid, lucky gem included.

        //Closing buttons during forge.
        uiManager.EnchantButton.interactable = false;
        uiManager.SafeEnchantButton.interactable = false;
        uiManager.PlayerProfileButton.interactable = false;

        // Drives the slider in Update; the slider maximum of 3 in UIManager matches the three
        // second wait.
        forgeProcessStarted = true; //Slider, light effect & processSound etc.

        uiManager.SliderBG.SetActive(true); //Activating slider.
        ForgeParticle.Play();
        // Buttons stay off for the whole wait, so a second forge cannot begin while one is
        // running.
        yield return new WaitForSeconds(3f); //Game process time.
        ForgeParticle.Stop();
        SuccessRate = startRate; //Roll against the rate the forge began with.
        Safe_UpgradeItem(); //Calling upgrade function after delay.

        uiManager.ForgeInfoPanel.SetActive(true); //Activating info panel.
        uiManager.SliderBG.SetActive(false); //Disabling slider.

        forgeProcessStarted = false;

        //Activating buttons after forge.
        uiManager.EnchantButton.interactable = true;
        uiManager.SafeEnchantButton.interactable = true;
        uiManager.PlayerProfileButton.interactable = true;
    }

    IEnumerator UpgradeWithDelay() //Timing for upgrade.
    {
        var startRate = SuccessRate; //Rate before the gems are paid, lucky gem included.

        //Closing buttons during forge.
        uiManager.EnchantButton.interactable = false;
        uiManager.SafeEnchantButton.interactable = false;
        uiManager.PlayerProfileButton.interactable = false;

        forgeProcessStarted = true; //Slider, light effect & processSound etc.

        uiManager.SliderBG.SetActive(true); //Activating slider.
        ForgeParticle.Play();
        yield return new WaitForSeconds(3f); //Game process time.
        ForgeParticle.Stop();
        SuccessRate = startRate; //Roll against the rate the forge began with.
        UpgradeItem(); //Calling upgrade function after delay.

        uiManager.ForgeInfoPanel.SetActive(true); //Activating info panel.
        uiManager.SliderBG.SetActive(false); //Disabling slider.

        forgeProcessStarted = false;

        //Activating buttons after forge.
        uiManager.EnchantButton.interactable = true;
        uiManager.SafeEnchantButton.interactable = true;
        uiManager.PlayerProfileButton.interactable = true;
    }

    public void UpgradeItem() //Upgrades weapon.
    {
        // Random.value includes both 0 and 1, so a rate of 1 always succeeds.
        var randomNumber = Random.value; //Pocking a random float number between 0-1.

        if (randomNumber <= SuccessRate) //If picked number lower or same upgrade rate.
        {
            playerProfile.SuccessfullUpgrade++; //Add 1 upgrade to succes count.
            playerProfile.ItemUpgradeLevel += 1;  //Add 1 upgrade to weapon.

            //On success give random amount gold to player.
            var randomGold = Random.Range(80, 150 + 1);
            playerProfile.TotalCoins += randomGold;
            FindObjectOfType<SaveLoadManager>().SaveData(); //Save.

            uiManager.forgeIcon.sprite = uiManager.SuccessIcon; //Update upgrade info panel Icon to success icon.
            uiManager.forgeIcon.color = SuccessColor;
            uiManager.Info_txt.text = ("SUCCESS" + "<color=#FFE103> <size=30>" + "(+" + randomGold + " Coins)" + "</size>" + "</color>"); //Update upgrade info text to success.
            uiManager.Info_txt.color = SuccessColor;
        }

        else //Else upgrade failed.
        {
            // On fail if upgrade level higher then +3 level set to +0.
            if (playerProfile.ItemUpgradeLevel > 3)
            {
                playerProfile.ItemUpgradeLevel = 0; //Set upgrade level +0.
                playerProfile.EquippedWeapon.GetComponent<Weapon>().ItemUpgradeLevel = 0; //Set weapon to +0.
                FindObjectOfType<SaveLoadManager>().SaveData(); //Save.
            }

            uiManager.Info_txt.text = ("FAILED"); //Update upgrade info text to failed.
            uiManager.forgeIcon.sprite = uiManager.FailedIcon; //Update upgrade info panel Icon to failed icon.
            uiManager.forgeIcon.color = FailedColor;
            uiManager.Info_txt.color = FailedColor;
        }

        //Ads managment.
        var adRandNumber = Random.Range(0, 4);

        if (adRandNumber == 3)
        {
            ShowDefaultAd();
        }

        // Values 0 to 4, so the rewarded ad button shows one forge in five; the safe forge never
        // shows it.
        var rewardedAdRandNumber = Random.Range(0, 5);

        if (rewardedAdRandNumber == 1)
        {
            uiManager.rewardedAdsButton.gameObject.SetActive(true);
        }
    }

    public void Safe_UpgradeItem() //Safely upgrades item.
    {
        var randomNumber = Random.value; //Pocking a random float number between 0-1.

        if (randomNumber <= SuccessRate) //If picked number lower or same upgrade rate.
        {
            playerProfile.SuccessfullUpgrade++; //Add 1 upgrade to succes count.
            playerProfile.ItemUpgradeLevel += 1;  //Add 1 upgrade to weapon.

            //On success give random amount gold to player.
            var randomGold = Random.Range(250, 500 + 1);
            playerProfile.TotalCoins += randomGold;
            FindObjectOfType<SaveLoadManager>().SaveData(); //Save.

            uiManager.forgeIcon.sprite = uiManager.SuccessIcon; //Update upgrade info panel Icon to success icon.
            uiManager.forgeIcon.color = SuccessColor;
            uiManager.Info_txt.text = ("SUCCESS" + "<color=#FFE103> <size=30>" + "(+" + randomGold + " Coins)" + "</size>" + "</color>"); //Update upgrade info text to success.
            uiManager.Info_txt.color = SuccessColor;
        }

        else //Else upgrade failed.
        {
            uiManager.Info_txt.text = ("FAILED! (Immortal Gem Used.)"); //Update upgrade info text to failed.
            uiManager.forgeIcon.sprite = uiManager.FailedIcon; //Update upgrade info panel Icon to failed icon.
            uiManager.forgeIcon.color = FailedColor;
            uiManager.Info_txt.color = FailedColor;
        }

        //Ads managment.
        var adRandNumber = Random.Range(0, 4);

        if (adRandNumber == 3)
        {
            ShowDefaultAd();
        }
    }
    #endregion

    /// <summary>
    /// Rates and glow are set again every frame, so SuccessRate follows the current level and lucky
    /// gem count; a forge's roll uses the rate it began with.
    /// </summary>
    void Update()
    {
        if (forgeProcessStarted) //Forge is started, so start slider.
        {
            uiManager.forgeSlider.value += 1f * Time.deltaTime; //Slider increase.
        }
        else
        {
            uiManager.forgeSlider.value = 0; //DIsable slider.
        }

        //A lucky gem raises the success rate by 5%.
        if (playerProfile.ItemUpgradeLevel == 0) //Item +0. Update success rate & glow rate.
        {
            SuccessRate = 1f;

            // Only level 0 checks for a missing weapon; higher levels assume one is equipped.
            if (playerProfile.EquippedWeapon != null)
            {
                playerProfile.EquippedWeapon.GetComponent<Weapon>().GlowRate = 0;
            }
        }
        else if (playerProfile.ItemUpgradeLevel == 1) //Item +1. Update success rate & glow rate.
        {
            if (playerProfile.LuckyGems_Quantity > 0)
            {
                SuccessRate = 0.9975f;
            }
            else
            {
                SuccessRate = 0.95f;
            }
            // Glow grows by a tenth of MaxGlowRate per level; with MaxGlowRate 20, level 3 glows
            // at 6.
            playerProfile.EquippedWeapon.GetComponent<Weapon>().GlowRate = playerProfile.EquippedWeapon.GetComponent<Weapon>().MaxGlowRate * 1 / 10;
        }
        else if (playerProfile.ItemUpgradeLevel == 2) //Item +2. Update success rate & glow rate.
        {
            if (playerProfile.LuckyGems_Quantity > 0)
            {
                SuccessRate = 0.861f;
            }
            else
            {
                SuccessRate = 0.82f;
            }
            playerProfile.EquippedWeapon.GetComponent<Weapon>().GlowRate = playerProfile.EquippedWeapon.GetComponent<Weapon>().MaxGlowRate * 2 / 10;
        }
        else if (playerProfile.ItemUpgradeLevel == 3) //Item +3. Update success rate & glow rate.
        {
            if (playerProfile.LuckyGems_Quantity > 0)
            {
                SuccessRate = 0.7875f;
            }
            else
            {
                SuccessRate = 0.75f;
            }
            playerProfile.EquippedWeapon.GetComponent<Weapon>().GlowRate = playerProfile.EquippedWeapon.GetComponent<Weapon>().MaxGlowRate * 3 / 10;
        }
        else if (playerProfile.ItemUpgradeLevel == 4) //Item +4. Update success rate & glow rate.
        {
            if (playerProfile.LuckyGems_Quantity > 0)
            {
                SuccessRate = 0.693f;
            }
            else
            {
                SuccessRate = 0.66f;
            }
            playerProfile.EquippedWeapon.GetComponent<Weapon>().GlowRate = playerProfile.EquippedWeapon.GetComponent<Weapon>().MaxGlowRate * 4 / 10;
        }
        else if (playerProfile.ItemUpgradeLevel == 5) //Item +5. Update success rate & glow rate.
        {
            if (playerProfile.LuckyGems_Quantity > 0)
            {
                SuccessRate = 0.4515f;
            }
            else
            {
                SuccessRate = 0.43f;
            }
            playerProfile.EquippedWeapon.GetComponent<Weapon>().GlowRate = playerProfile.EquippedWeapon.GetComponent<Weapon>().MaxGlowRate * 5 / 10;
        }
        else if (playerProfile.ItemUpgradeLevel == 6) //Item +6. Update success rate & glow rate
        {
            if (playerProfile.LuckyGems_Quantity > 0)
            {
                SuccessRate = 0.30449998f;
            }
            else
            {
                SuccessRate = 0.29f;
            }

            playerProfile.EquippedWeapon.GetComponent<Weapon>().GlowRate = playerProfile.EquippedWeapon.GetComponent<Weapon>().MaxGlowRate * 6 / 10;
        }
        else if (playerProfile.ItemUpgradeLevel == 7) //Item +7. Update success rate & glow rate.
        {
            if (playerProfile.LuckyGems_Quantity > 0)
            {
                SuccessRate = 0.1995f;
            }
            else
            {
                SuccessRate = 0.19f;
            }
            playerProfile.EquippedWeapon.GetComponent<Weapon>().GlowRate = playerProfile.EquippedWeapon.GetComponent<Weapon>().MaxGlowRate * 7 / 10;
        }
        else if (playerProfile.ItemUpgradeLevel == 8) //Item +8. Update success rate & glow rate.
        {
            if (playerProfile.LuckyGems_Quantity > 0)
            {
                SuccessRate = 0.1365f;
            }
            else
            {
                SuccessRate = 0.13f;
            }
            playerProfile.EquippedWeapon.GetComponent<Weapon>().GlowRate = playerProfile.EquippedWeapon.GetComponent<Weapon>().MaxGlowRate * 8 / 10;
        }
        else if (playerProfile.ItemUpgradeLevel == 9) //Item +9. Update success rate & glow rate.
        {
            if (playerProfile.LuckyGems_Quantity > 0)
            {
                SuccessRate = 0.084f;
            }
            else
            {
                SuccessRate = 0.08f;
            }
            playerProfile.EquippedWeapon.GetComponent<Weapon>().GlowRate = playerProfile.EquippedWeapon.GetComponent<Weapon>().MaxGlowRate * 9 / 10;
        }
        else if (playerProfile.ItemUpgradeLevel == 10) //Item +10. Update success rate & glow rate.
        {
            if (playerProfile.LuckyGems_Quantity > 0)
            {
                SuccessRate = 0.052500002f;
            }
            else
            {
                SuccessRate = 0.05f;
            }
            playerProfile.EquippedWeapon.GetComponent<Weapon>().GlowRate = playerProfile.EquippedWeapon.GetComponent<Weapon>().MaxGlowRate * 10 / 10;
        }
        else //Item +11 or upper. Update success rate & glow rate.
        {
            if (playerProfile.LuckyGems_Quantity > 0)
            {
                SuccessRate = 0.0105f;
            }
            else
            {
                SuccessRate = 0.01f;
            }
            playerProfile.EquippedWeapon.GetComponent<Weapon>().GlowRate = playerProfile.EquippedWeapon.GetComponent<Weapon>().MaxGlowRate;
        }
    }
}
