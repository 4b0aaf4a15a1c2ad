using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a message on its label in the colour of its severity.
/// </summary>
public class popupScript : MonoBehaviour
{
    [SerializeField]
    public Text txtMessage;
    [SerializeField]
    public Color Success;
    [SerializeField]
    public Color Warning;
    [SerializeField]
    public Color Danger;

    public void ShowPopup(string message, Utility.ErrorSeverity severity)
    {
        txtMessage.text = message;
        txtMessage.color = severity == Utility.ErrorSeverity.Success ? Success : severity == Utility.ErrorSeverity.Warning ? Warning : Danger;
        txtMessage.enabled = true;
    }
}
