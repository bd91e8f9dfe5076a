/*
 * Opens the tips panel on release. It disables every collider under this button's parent and shows
 * and animates the panel. After 0.3 seconds it makes the secret-code field editable and enables
 * the panel's colliders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TipsSecret : MonoBehaviour
{
    private Vector3 originalSize;
    public GameObject tipsBanner;
    public InputField secretCode;
    public Animator fadeTips;

    private void Start()
    {
        originalSize = transform.localScale;
    }

    IEnumerator ActivateTips()
    {
        // The parent's children include this button, so it can't be pressed again while the panel
        // is opening.
        foreach (var item in transform.parent.GetComponentsInChildren<Collider2D>())
        {
            item.enabled = false;
        }
        tipsBanner.transform.parent.gameObject.SetActive(true);
        fadeTips.SetBool("Fade", true);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
        tipsBanner.GetComponent<Animator>().SetBool("Grow", true);
        yield return new WaitForSeconds(0.3f);
        secretCode.interactable = true;
        foreach (var item in tipsBanner.GetComponentsInChildren<Collider2D>())
        {
            item.enabled = true;
        }
    }

    private void OnMouseDown()
    {
        transform.localScale *= 0.8f;
    }

    private void OnMouseUp()
    {
        transform.localScale = originalSize;
        StartCoroutine(ActivateTips());
    }
}
