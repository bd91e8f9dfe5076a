/*
 * Quits the application on release after playing a click sound, and shrinks to 90% while pressed.
 */
using UnityEngine;

public class YesExit : MonoBehaviour
{
	private Vector3 originalSize;

	private void Start()
	{
		originalSize = transform.localScale;
	}

	private void OnMouseDown()
	{
		transform.localScale *= 0.9f;
	}

	private void OnMouseUp()
	{
		transform.localScale = originalSize;
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
		Application.Quit();
	}
}
