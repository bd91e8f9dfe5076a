/*
 * Closes a panel that holds a code input field, when its button is released or Escape is pressed
 * while the parent Animator's Grow flag is set. DeactivateTips makes the input field
 * non-interactable, locks the panel's colliders, fades and shrinks the panel, and waits 0.3 s. It
 * then re-enables the settings banner's colliders, sets which music and SFX texts are clickable
 * from the stored preferences, and hides the grandparent object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CancelTips : MonoBehaviour
{
    Vector3 originalSize;
    public GameObject settingsBanner;
    public GameObject musicTexts;
    public GameObject sfxTexts;
    public InputField secretCodes;
    public Animator fadeTips;

    // Use this for initialization
    void Start()
    {
        originalSize = transform.localScale;
    }
    void Update()
    {
        if (transform.parent.GetComponent<Animator>().GetBool("Grow") && Input.GetKeyUp(KeyCode.Escape))
        {
            StartCoroutine(DeactivateTips());
        }
    }

    IEnumerator DeactivateTips()
    {
        // The input field has no Collider2D, so the collider loop below would not reach it; it is
        // locked here to stop typing during the close.
        secretCodes.interactable = false;
        foreach (Collider2D col in transform.parent.GetComponentsInChildren<Collider2D>())
        {
            col.enabled = false;
        }
        fadeTips.SetBool("Fade", false);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        transform.parent.GetComponent<Animator>().SetBool("Grow", false);

        yield return new WaitForSeconds(0.3f);
        foreach (Collider2D col in settingsBanner.transform.GetComponentsInChildren<Collider2D>())
        {
            col.enabled = true;
        }

        // Matches the selection state that MusicSFX sets: at 0, child 0 is clickable and child 1
        // is not, and at 1 it is the reverse.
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
        transform.parent.parent.gameObject.SetActive(false);

    }
    void OnMouseDown()
    {
        transform.localScale *= .8f;
    }
    void OnMouseUp()
    {
        transform.localScale = originalSize;
        StartCoroutine(DeactivateTips());
    }
}
