using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the Warning Dialog and shows the forge's warnings in its Message text.
/// </summary>
public class WarningDialogManager : MonoBehaviour
{
    public Text Message_txt;

    public void ShowWarningDialog(string message) //Show warning message.
    {
        Message_txt.text = message;
    }
}
