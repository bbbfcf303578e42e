using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the Warning Dialog: shows the forge's warnings in its Message text and answers its buttons.
/// </summary>
public class WarningDialogManager : MonoBehaviour
{
    public Text Message_txt;

    public void ShowWarningDialog(string message) //Show warning message.
    {
        Message_txt.text = message;
    }

    public void WatchVideo() //OK: watch a video to get upgrade gems.
    {
        FindObjectOfType<ForgeManager>().ShowRewardedAd();
        CloseWarningDialog();
    }

    /// <summary>
    /// Also turns OK back on, since the immortal gem warning turns it off.
    /// </summary>
    public void CloseWarningDialog() //Close warning dialog.
    {
        gameObject.SetActive(false);
        FindObjectOfType<UIManager>().WarningDialog_Ok.interactable = true;
    }
}
