/*
 * Closes a panel when its button is released or Escape is pressed. It locks the panel's colliders,
 * fades and shrinks it, waits 0.3 s, then re-enables the main menu's colliders and hides the
 * grandparent object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CancelSettings : MonoBehaviour
{
	Vector3 originalSize;
	public GameObject mainMenu;
    public GameObject tipSecretsBanner, aboutusBanner;
    public Animator fadeSettings;

	// Use this for initialization
	void Start()
	{
		originalSize = transform.localScale;
	}
    void Update()
    {
        // Escape is handled only when this panel's execute flag and Grow are both set, and is
        // ignored while either tipSecretsBanner or aboutusBanner has its execute flag set.
        if (transform.parent.GetComponent<Execute>().execute && transform.parent.GetComponent<Animator>().GetBool("Grow")&&
            !tipSecretsBanner.GetComponent<Execute>().execute && Input.GetKeyUp(KeyCode.Escape)
            && !aboutusBanner.GetComponent<Execute>().execute)
        {
            StartCoroutine(DeactivateSettings());

        }
    }


    IEnumerator DeactivateSettings()
	{
        foreach (Collider2D col in transform.parent.GetComponentsInChildren<Collider2D>())
        {
            col.enabled = false;
        }
        fadeSettings.SetBool("Fade", false);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        transform.parent.GetComponent<Animator>().SetBool("Grow", false);
		// The 0.3 s lets the shrink animation play before the main menu becomes clickable again.
		yield return new WaitForSeconds(0.3f);
        foreach (Collider2D col in mainMenu.GetComponentsInChildren<Collider2D>())
        {
            col.enabled = true;
        }
		transform.parent.parent.gameObject.SetActive(false);
	}
	void OnMouseDown()
	{
		transform.localScale *= .9f;
	}
	void OnMouseUp()
	{
		transform.localScale = originalSize;
		StartCoroutine(DeactivateSettings());
	}
}
