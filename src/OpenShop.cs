/*
 * Shows the shop page when a click is released over this object, unless the profile panel, help
 * page or warning dialog is open.
 */
using UnityEngine;

public class OpenShop : MonoBehaviour
{
    private void OnMouseUp() //Open shop on click.
    {
        if (!FindObjectOfType<UIManager>().PlayerProfilePanel.activeInHierarchy && !FindObjectOfType<UIManager>().HelpPage.activeInHierarchy && !FindObjectOfType<UIManager>().WarningDialog.activeInHierarchy) 
        {
            FindObjectOfType<UIManager>().ShopPage.SetActive(true);
        }
    }
}
