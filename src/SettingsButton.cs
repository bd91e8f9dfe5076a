/*
 * Opens the settings panel when this button is released. The panel's parent is hidden in Awake.
 * ActivateSettings disables the main menu's colliders and shows and animates the panel. After 0.3
 * seconds it enables the panel's colliders and sets the music and SFX toggles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SettingsButton : MonoBehaviour
{
    private Vector3 originalSize;
    public GameObject mainMenu;
    public GameObject settingsBanner;
    public GameObject musicTexts;
    public GameObject sfxTexts;
    public Animator fadeSettings;

    private void Awake()
    {
        // Runs in Awake, so the panel is hidden before any Start method runs.
        settingsBanner.transform.parent.gameObject.SetActive(false);
    }

    private void Start()
    {
        originalSize = transform.localScale;
    }

    IEnumerator ActivateSettings()
    {
        foreach (var item in mainMenu.transform.GetComponentsInChildren<Collider2D>())
        {
            item.enabled = false;
        }
        settingsBanner.transform.parent.gameObject.SetActive(true);
        fadeSettings.SetBool("Fade", true);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
        settingsBanner.GetComponent<Animator>().SetBool("Grow", true);
        // The panel's colliders are enabled only after the grow animation has had 0.3 seconds, so
        // clicks made during the animation reach neither the menu nor the panel.
        yield return new WaitForSeconds(0.3f);
        foreach (var item in settingsBanner.transform.GetComponentsInChildren<Collider2D>())
        {
            item.enabled = true;
        }
        // For each setting, only the child that does not match the current state stays clickable.
        // Music 1 leaves child 1 clickable and child 0 not, and 0 does the reverse; any other
        // value changes neither collider.
        if (PlayerPrefs.GetInt("music") == 1)
        {
            musicTexts.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            musicTexts.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
        }
        else if (PlayerPrefs.GetInt("music") == 0)
        {
            musicTexts.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            musicTexts.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = false;
        }
        if (PlayerPrefs.GetInt("SFX") == 1)
        {
            sfxTexts.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            sfxTexts.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
        }
        else if (PlayerPrefs.GetInt("SFX") == 0)
        {
            sfxTexts.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            sfxTexts.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    private void OnMouseDown()
    {
        transform.localScale *= 0.8f;
    }

    private void OnMouseUp()
    {
        transform.localScale = originalSize;
        StartCoroutine(ActivateSettings());
    }
}
