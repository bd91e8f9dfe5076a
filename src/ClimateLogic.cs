using UnityEngine;

/// <summary>
/// Shows the child of the saved climate ("ActualClimate" 1 to 6) and hides the others.
/// </summary>
public class ClimateLogic : MonoBehaviour
{
    void OnEnable()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == EncryptedPlayerPrefs.GetInt("ActualClimate") - 1);
        }
    }
}
