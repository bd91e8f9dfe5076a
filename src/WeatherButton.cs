using UnityEngine;

public class WeatherButton : MonoBehaviour
{
	private Vector3 originalSize;

	public GameObject weatherBanner;

	public GameObject storeButton;

	public Animator fadeWeather;

	private void Awake()
	{
		// The panel starts hidden so ActivateBanner is the only path that shows it.
		weatherBanner.transform.parent.gameObject.SetActive(value: false);
	}

	private void Start()
	{
		originalSize = base.transform.localScale;
	}

	public System.Collections.IEnumerator ActivateBanner()
	{
		// Every collider under this button's parent is turned off so the menu ignores taps while
		// the weather panel opens.
		Collider2D[] componentsInChildren = base.transform.parent.GetComponentsInChildren<Collider2D>();
		foreach (Collider2D collider2D in componentsInChildren)
		{
			collider2D.enabled = false;
		}
		weatherBanner.transform.parent.gameObject.SetActive(value: true);
		fadeWeather.SetBool("Fade", value: true);
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
		weatherBanner.GetComponent<Animator>().SetBool("Grow", value: true);
		// After the 0.3 s grow the store button and the two banner buttons take input again.
		yield return new WaitForSeconds(0.3f);
		storeButton.GetComponent<BoxCollider2D>().enabled = true;
		weatherBanner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
		weatherBanner.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
	}

	private void OnMouseDown()
	{
		base.transform.localScale *= 0.8f;
	}

	private void OnMouseUp()
	{
		base.transform.localScale = originalSize;
		// The daily catch data is refreshed before the panel is shown.
		GameLogic.Instance.CheckCaughtDaily();
		StartCoroutine(ActivateBanner());
	}
}
