using System.Collections;
using UnityEngine;

/// <summary>
/// Moves the tutorial on to its next step.
/// </summary>
public class TutorialButton : MonoBehaviour
{
    public IEnumerator NextNode()
    {
        EncryptedPlayerPrefs.SetInt("Tutorial", EncryptedPlayerPrefs.GetInt("Tutorial") + 1);
        yield break;
    }
}
