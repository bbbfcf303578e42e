using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop entry for one item; ItemName doubles as the PlayerPrefs key, the gem type check and the
/// weapon child name under the "Weapons" tag, so all three must match exactly.
/// </summary>
public class BuyItem : MonoBehaviour
{
    [HideInInspector] public int isBoughted;
    public bool isEquipable;
    public string ItemName;
    public Sprite Icon;
    public float Price;
    public Image itemIcon;
    public Text name_txt;
    public Text price_txt;

    PlayerProfileManager playerProfile;
    
    void Start()
    {
        playerProfile = FindObjectOfType<PlayerProfileManager>();
        
        UpdateShopList();
    }

    public void UpdateShopList() // Updates shop ui texts.
    {
        // A stored 1 means bought; when no key exists the current field value is kept, so a fresh
        // install shows everything as unbought.
        isBoughted = PlayerPrefs.GetInt(ItemName, isBoughted);
        itemIcon.sprite = Icon; //Set Icon.
        name_txt.text = ItemName; //Set name.

        //Get item price else set "Equipped".
        if (isBoughted != 1)
        {
            // A free item that was never bought is shown as "Equipped", so a zero price marks the
            // starting weapon.
            if (Price > 0)
            {
                price_txt.text = Price.ToString("N0");
            }
            else
            {
                price_txt.text = "Equipped";
            }
        }
        else if (playerProfile.EquippedWeapon.name == ItemName)
        {
            price_txt.text = "Equipped";
        }
        else
        {
            price_txt.text = "Equip";
        }
    }

    /// <summary>
    /// Finds corrensponding weapon in Weapons tag list and activates it.
    /// </summary>
    private void Equip()
    {
        // Every weapon child other than the chosen one is deactivated, so only one weapon stays
        // active and EquippedWeapon always points at it.
        foreach (Transform weapons in GameObject.FindWithTag("Weapons").transform)
        {
            if (weapons.name == ItemName)
            {
                weapons.gameObject.SetActive(true);
                playerProfile.EquippedWeapon = weapons.gameObject; //Equip weapon.
                price_txt.text = "Equipped"; //Update text.
                FindObjectOfType<SaveLoadManager>().SaveData(); //Save.
            }
            else // Else if selected weapon equipped deactivate else update texts.
            {
                // Loop bound comes from "Content" while children are read from "ShopItemList";
                // both must be the same list, and each row's second child must hold the BuyItem.
                for (int i = 0; i < GameObject.Find("Content").transform.childCount; i++)
                {
                    if (GameObject.FindWithTag("ShopItemList").transform.GetChild(i).GetChild(1).GetComponent<BuyItem>().isEquipable && GameObject.FindWithTag("ShopItemList").transform.GetChild(i).GetChild(1).GetComponent<BuyItem>().isBoughted == 1)
                    {
                        GameObject.FindWithTag("ShopItemList").transform.GetChild(i).GetChild(1).GetComponent<BuyItem>().price_txt.text = "Equip"; //Set text.
                    }
                }

                weapons.gameObject.SetActive(false); //Deactivate weapon.
                FindObjectOfType<SaveLoadManager>().SaveData(); //Save.
            }

            // Runs once per weapon child, refreshing this entry's own text each pass.
            UpdateShopList();
        }
    }

    public void Buy() //Buy item.
    {
        // Ignores clicks from entries that are hidden in the hierarchy.
        if (this.gameObject.activeInHierarchy) //If clicked gameobject active.
        {
            if (isBoughted != 1) //If item not boughted yet.
            {
                // Price is a float, so a coin total of 99.5 cannot buy a 100 item.
                if (playerProfile.TotalCoins >= Price) //If player has enough cash.
                {
                    playerProfile.TotalCoins -= Price; //Take coins from player.

                    if (ItemName == "Upgrade Gem") //Bought item is upgrade gem.
                    {
                        playerProfile.UpgradeGems_Quantity += 1; //Add 1 upgrade gem.
                    }

                    if (ItemName == "Immortal Gem") //Bought item is immortal gem.
                    {
                        playerProfile.ImmortalGems_Quantity += 1; //Add 1 immortal gem.
                    }

                    // Gems are never marked as bought in PlayerPrefs, so they can be bought again
                    // and again.
                    if (ItemName == "Lucky Gem") //Bought item is lucky gem.
                    {
                        playerProfile.LuckyGems_Quantity += 1; //Add 1 lucky gem.
                    }
                    else if (isEquipable)
                    {
                        PlayerPrefs.SetInt(ItemName, 1); //Buy weapon.
                        Equip(); //Activate bought item.
                    }

                    UpdateShopList();
                    // Saves after the coin deduction even for gems, so spent coins persist.
                    FindObjectOfType<SaveLoadManager>().SaveData();
                }
                else
                    Debug.Log("Not enough gold!"); //Inform Player.
            }
            else
            {
                if (isEquipable)
                    Equip(); //Activate selected item.
            }
        }
    }
}
