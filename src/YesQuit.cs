using System.Collections;
using UnityEngine;

/// <summary>
/// Leaves the minigame: the slot's catch is lost and the main menu comes back.
/// </summary>
public class YesQuit : MonoBehaviour
{
    public int catSlot;
    public MiniGame1 miniGame;
    public GameObject miniGameInterface;
    public GameObject mainMenu;
    public Animator fadeBlack;

    public IEnumerator ExitMiniGame()
    {
        EncryptedPlayerPrefs.DeleteKey("IdleTime" + catSlot);
        EncryptedPlayerPrefs.DeleteKey("PossibleCaptureFish" + catSlot);
        Time.timeScale = 1f;
        fadeBlack.SetBool("Fade", true);
        yield return new WaitForSeconds(0.7f);
        miniGame.enabled = false;
        mainMenu.SetActive(true);
        foreach (Collider2D col in mainMenu.GetComponentsInChildren<Collider2D>())
        {
            col.enabled = true;
        }
        fadeBlack.SetBool("Fade", false);
        // This script sits in the minigame interface, so hiding it ends the coroutine: last step.
        miniGameInterface.SetActive(false);
    }
}
