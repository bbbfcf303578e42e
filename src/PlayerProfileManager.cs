using UnityEngine;

/// <summary>
/// Holds the player's state; SaveLoadManager serializes the whole component to JSON, so public
/// fields here decide what is saved.
/// </summary>
public class PlayerProfileManager : MonoBehaviour
{
    //Player vars
    [HideInInspector] public string PlayerName;
    [HideInInspector] public int ItemUpgradeLevel;
    [HideInInspector] public float TotalCoins;
    public GameObject EquippedWeapon;
    [HideInInspector] public string EquippedWeaponName; //Saved, since an object reference does not outlive the session.
    [HideInInspector] public int SuccessfullUpgrade;
    [HideInInspector] public int HighestUpgrade;
    [HideInInspector] public int UpgradeGems_Quantity;
    [HideInInspector] public int ImmortalGems_Quantity;
    [HideInInspector] public int LuckyGems_Quantity;
    UIManager uiManager;
    SaveLoadManager saveloadManager;
    
    #region UI_Functions
    void Start()
    {
        uiManager = FindObjectOfType<UIManager>();
        saveloadManager = FindObjectOfType<SaveLoadManager>();
    }

    public void OpenAndClosePlayerProfile() //Close & open player profel panel.
    {
        if (uiManager.PlayerProfilePanel.activeInHierarchy) //Is player profile panel are open.
        {
            uiManager.PlayerProfilePanel.SetActive(false); //Disable panel.
        }
        else
        {
            // Reloading from file before showing the profile overwrites any changes made in memory
            // that were not saved.
            FindObjectOfType<SaveLoadManager>().LoadData(); //Load data before open profile.
            uiManager.PlayerProfilePanel.SetActive(true); //Panel open.
        }
    }

    public void OpenHelpPage() //Open help page.
    {
        uiManager.HelpPage.SetActive(true);
    }

    public void CloseHelp() //Close help page.
    {
        uiManager.HelpPage.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Adds to every balance and saves at once; negative amounts are not checked.
    /// </summary>
    public void GetStuffs(float coinAmount, int upgradeGemAmount, int luckyGemAmount, int immortalGemAmount)
    {
        TotalCoins += coinAmount;
        UpgradeGems_Quantity += upgradeGemAmount;
        LuckyGems_Quantity += luckyGemAmount;
        ImmortalGems_Quantity += immortalGemAmount;
        saveloadManager.SaveData();
    }

    /// <summary>
    /// U and R work only in the Editor and development builds, not in release.
    /// </summary>
    void Update() //Dev stuffs
    {
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.U)) //Give Stuffs
        {
            PlayerName = "GameMaster";
            GetStuffs(100000, 50, 50, 50);
            Debug.Log("Data updated!");
        }

        // Saves the reset values, then clears PlayerPrefs, which removes every bought weapon flag
        // and the stored quit time.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.R)) //Reset game stats.
        {
            PlayerName = "New Player";
            TotalCoins = 1000;
            UpgradeGems_Quantity = 10;
            LuckyGems_Quantity = 0;
            ImmortalGems_Quantity = 0;
            HighestUpgrade = 0;
            SuccessfullUpgrade = 0;

            ItemUpgradeLevel = 0; //Item +0.
            EquippedWeapon.GetComponent<Weapon>().ItemUpgradeLevel = 0;
            EquippedWeapon.SetActive(false); //Deactivate the weapon that was equipped.
            foreach (Transform weapons in GameObject.FindWithTag("Weapons").transform) //Search for weapons list.
            {
                if (weapons.gameObject.name == ("Dragonborn Sword")) //Weapon if Dragonborns sword.
                {
                    EquippedWeapon = weapons.gameObject; //Set Dragonborns sword.
                    weapons.gameObject.SetActive(true); //Activate equipped weapon.
                }
            }

            saveloadManager.SaveData();
            PlayerPrefs.DeleteAll();
            Debug.Log("Data formated!");
        }
    }
}
