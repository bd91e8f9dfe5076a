/*
 * On button release, cycles the stored language index and applies the matching localization code.
 * It then re-enables every listed Language component and rebuilds the task text for the current
 * mission from localized halves.
 */
using UnityEngine;

public class ChangeLanguage : MonoBehaviour
{
    Vector3 originalSize;
    public EasyFontTextMesh taskText;
    public Language[] changeLocalization;
    // Use this for initialization
    void Start()
    {
        originalSize = transform.localScale;
    }
    void OnMouseDown()
    {
        transform.localScale *= .8f;
    }
    void OnMouseUp()
    {
        transform.localScale = originalSize;
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        // Incrementing and then resetting at 2 makes a stored 0 or 1 alternate: from 0 it becomes
        // 1, and from 1 it becomes 2, which is reset to 0.
        PlayerPrefs.SetInt("language", PlayerPrefs.GetInt("language") + 1);
        if (PlayerPrefs.GetInt("language") == 2)
        {
            PlayerPrefs.SetInt("language", 0);
        }
        switch (PlayerPrefs.GetInt("language"))
        {
            case 0:
                LocalizationText.SetLanguage("EN");
                break;
            case 1:
                LocalizationText.SetLanguage("ES");
                break;
            case 2:
                LocalizationText.SetLanguage("PO");
                break;
        }
        for (int i = 0; i < changeLocalization.Length; i++)
        {
            // Turning enabled off and then on fires each component's OnDisable and OnEnable
            // callbacks without any other change.
            changeLocalization[i].enabled = false;
            changeLocalization[i].enabled = true;
        }
        // Each mission sentence is two localized halves around a fixed number. For example, task 2
        // gives Mission2-1 + "100" + Mission2-2. Task values outside 1 to 4 leave the text
        // unchanged.
        if (EncryptedPlayerPrefs.GetInt("ActualTask") == 1)
        {
            taskText.Text = LocalizationText.GetText("Mission1-1")+ "3" + LocalizationText.GetText("Mission1-2");
        }
        else if (EncryptedPlayerPrefs.GetInt("ActualTask") == 2)
        {
            taskText.Text = LocalizationText.GetText("Mission2-1") + "100" + LocalizationText.GetText("Mission2-2");
        }
        else if (EncryptedPlayerPrefs.GetInt("ActualTask") == 3)
        {
            taskText.Text = LocalizationText.GetText("Mission3-1") + "2" + LocalizationText.GetText("Mission3-2");
        }
        else if (EncryptedPlayerPrefs.GetInt("ActualTask") == 4)
        {
            taskText.Text = LocalizationText.GetText("Mission4-1") + "500" + LocalizationText.GetText("Mission4-2");
        }
    }
}
