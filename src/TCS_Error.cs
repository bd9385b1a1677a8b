/*
 * Keeps the scene's error panel and its text: ShowError puts the message into the text and
 * activates the panel, and Instance finds the first active TCS_Error on first use and caches it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an error message on its panel.
/// </summary>
public class TCS_Error : MonoBehaviour
{
    private static TCS_Error _Instance;
    public static TCS_Error Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<TCS_Error>();
            }

            return TCS_Error._Instance;
        }
    }

    public enum ErrorType
    {
        NotEnoughCoins
    }

    public GameObject errorPanel;
    public Text errorText;

    public void ShowError(string message, ErrorType type)
    {
        errorText.text = message;
        errorPanel.SetActive(true);
    }
}
