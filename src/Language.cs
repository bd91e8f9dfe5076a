using UnityEngine;

/// <summary>
/// Shows the text of its key in the current language each time it is enabled.
/// </summary>
public class Language : MonoBehaviour
{
    public string key;

    void OnEnable()
    {
        GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText(key);
    }
}
