using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Saves the profile as JSON in persistentDataPath and restores it at start, putting the equipped
/// weapon back by matching its saved name.
/// </summary>
public class SaveLoadManager : MonoBehaviour
{
    public PlayerProfileManager playerProfile;
    public ForgeManager forgeManager;

    string FilePath;

    #region Time
    private DateTime currentDate;
    private DateTime oldDate;
    private long totalOfflineTime; //seconds.
    #endregion

    void Start()
    {
        playerProfile = FindObjectOfType<PlayerProfileManager>();
        forgeManager = FindObjectOfType<ForgeManager>();
        FilePath = Path.Combine(Application.persistentDataPath, "playerData.dat"); //Save file path.

        LoadData(); //Loads data.
    }

    private void OnApplicationQuit() //On game closes.
    {
        // Quit time is stored as the DateTime binary form in text, read back with long.Parse and
        // DateTime.FromBinary.
        PlayerPrefs.SetString("sysTime", System.DateTime.Now.ToBinary().ToString()); //Save close time of game.
        SaveData(); //save data.
    }

    public void SaveData() //Save data.
    {
        // HighestUpgrade is read from the profile's level, which the weapon only copies a frame later.
        if (playerProfile.ItemUpgradeLevel > playerProfile.HighestUpgrade) //Save highest upgrade level.
        {
            playerProfile.HighestUpgrade = playerProfile.ItemUpgradeLevel;
        }
        if (playerProfile.EquippedWeapon != null)
        {
            playerProfile.EquippedWeaponName = playerProfile.EquippedWeapon.name; //Save equipped weapon by name.
        }
        string data = JsonUtility.ToJson(playerProfile); //Wrap up data in propper way.
        File.WriteAllText(FilePath, data); //Save data.
    }

    public void LoadData()
    {
        if (File.Exists(FilePath)) //Checks if any data eexist.
        {
            string loadedData = File.ReadAllText(FilePath); //Read data.
            // Overwrites fields in place; the EquippedWeapon reference is from the session that saved,
            // so the weapon is matched again by its saved name against the scene weapons.
            JsonUtility.FromJsonOverwrite(loadedData, playerProfile); //Loads a propper data.

            //Make sure equipped weapon becomes actived.
            if (string.IsNullOrEmpty(playerProfile.EquippedWeaponName))
            {
                foreach (Transform weapons in GameObject.FindWithTag("Weapons").transform) //Search for weapons list.
                {
                    if (weapons.gameObject.name == ("Dragonborn Sword")) //Weapon if Dragonborns sword.
                    {
                        weapons.gameObject.SetActive(true); //Activate equipped weapon.
                        playerProfile.EquippedWeapon = weapons.gameObject; //Set Dragonborns sword.
                        break;
                    }
                }
            }
            else
            {
                // Loops until a name matches; if none matches, the loaded reference is left as it
                // is.
                foreach (Transform weapons in GameObject.FindWithTag("Weapons").transform) //Search for weapons list.
                {
                    if (weapons.gameObject.name == (playerProfile.EquippedWeaponName)) //Weapon if eqquipped weapon.
                    {
                        weapons.gameObject.SetActive(true); //Activate equipped weapon.
                        playerProfile.EquippedWeapon = weapons.gameObject; //Set equipped weapon.
                        break;
                    }
                }
            }
        }
        else
        {
            playerProfile.PlayerName = "New Player";
            playerProfile.TotalCoins = 1000;
            playerProfile.UpgradeGems_Quantity = 10;
            playerProfile.LuckyGems_Quantity = 0;
            playerProfile.ImmortalGems_Quantity = 0;
            playerProfile.HighestUpgrade = 0;
            playerProfile.SuccessfullUpgrade = 0;

            //Make sure equipped weapon becomes actived.
            if (playerProfile.EquippedWeapon == null)
            {
                foreach (Transform weapons in GameObject.FindWithTag("Weapons").transform) //Search for weapons list.
                {
                    if (weapons.gameObject.name == ("Dragonborn Sword")) //Weapon if Dragonborns sword.
                    {
                        playerProfile.EquippedWeapon = weapons.gameObject; //Set Dragonborns sword.
                        weapons.gameObject.SetActive(true); //Activate equipped weapon.
                        break;
                    }
                }
            }
        }
    }
}
