/*
 * Closes a panel when its button is released, or when Escape is pressed while the parent
 * Animator's Grow flag is set. DeactivateAboutUs locks the panel's colliders, fades and shrinks
 * the panel, and waits 0.3 s. It then re-enables the settings banner's colliders, sets which music
 * and SFX texts are clickable from the stored preferences, and hides the grandparent object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CancelAboutUs : MonoBehaviour
{
    /// <summary>
    /// OnMouseUp restores this exact value rather than reversing the shrink, so repeated presses
    /// cannot make the scale drift.
    /// </summary>
    Vector3 originalSize;
    public GameObject settingsBanner;
    public GameObject musicTexts;
    public GameObject sfxTexts;
    public Animator fadeAboutUs;

    // Use this for initialization
    void Start()
    {
        originalSize = transform.localScale;
    }
    void Update()
    {
        // Grow is cleared as soon as the close begins, so pressing Escape again during the wait
        // does not start a second close.
        if (transform.parent.GetComponent<Animator>().GetBool("Grow") && Input.GetKeyUp(KeyCode.Escape))
        {
            StartCoroutine(DeactivateAboutUs());
        }
    }

    IEnumerator DeactivateAboutUs()
    {
        foreach (Collider2D col in transform.parent.GetComponentsInChildren<Collider2D>())
        {
            col.enabled = false;
        }
        fadeAboutUs.SetBool("Fade", false);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        transform.parent.GetComponent<Animator>().SetBool("Grow", false);

        yield return new WaitForSeconds(0.3f);
        foreach (Collider2D col in settingsBanner.transform.GetComponentsInChildren<Collider2D>())
        {
            col.enabled = true;
        }

        // The text for the stored state stays unclickable: music at 1 disables child 0 and enables
        // child 1, music at 0 does the reverse, and any other value leaves both as the banner loop
        // set them.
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
        StartCoroutine(DeactivateAboutUs());
    }
}
