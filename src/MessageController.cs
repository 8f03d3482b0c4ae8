/*
 * Copies GameManager.errorMessage into its text each time the panel is enabled.
 */
using UnityEngine;
using TMPro;

public class MessageController : MonoBehaviour
{
    public TextMeshProUGUI msgText;

    private void OnEnable() 
    {
        msgText.text = GameManager.instance.errorMessage;
    }
}
