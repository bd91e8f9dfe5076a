/*
 * Opens the weather banner on release, after asking GameLogic to check the daily catch, and
 * shrinks to 80% while pressed.
 */
using UnityEngine;

public class WeatherButton : MonoBehaviour
{
	private Vector3 originalSize;

	public GameObject weatherBanner;

	public GameObject storeButton;

	public Animator fadeWeather;

	private void Awake()
	{
		// The banner's parent starts hidden, so it appears only through ActivateBanner.
		weatherBanner.transform.parent.gameObject.SetActive(false);
	}

	private void Start()
	{
		originalSize = transform.localScale;
	}

	public System.Collections.IEnumerator ActivateBanner()
	{
		// Sibling colliders are turned off first. The store button and the banner's two child
		// colliders are enabled only after the 0.3 second wait.
		foreach (Collider2D collider2D in transform.parent.GetComponentsInChildren<Collider2D>())
		{
			collider2D.enabled = false;
		}
		weatherBanner.transform.parent.gameObject.SetActive(true);
		fadeWeather.SetBool("Fade", true);
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
		weatherBanner.GetComponent<Animator>().SetBool("Grow", true);
		yield return new WaitForSeconds(0.3f);
		storeButton.GetComponent<BoxCollider2D>().enabled = true;
		weatherBanner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
		weatherBanner.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
	}

	private void OnMouseDown()
	{
		transform.localScale *= 0.8f;
	}

	private void OnMouseUp()
	{
		transform.localScale = originalSize;
		GameLogic.Instance.CheckCaughtDaily();
		StartCoroutine(ActivateBanner());
	}
}
