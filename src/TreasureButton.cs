/*
 * Handles one of three daily-reward chests in a banner, chosen by treasureNumber. Chests 1 and 3
 * pay at once. Chest 2 plays a Unity Ads rewarded video and pays in HandleShowResult once the
 * video finishes. "DailyRewards" in EncryptedPlayerPrefs counts coin claims; at 4 the payout
 * switches to jewels and the counter resets to 0. Each payout emits particles and plays a sound,
 * and DeactivateBanner then closes the banner.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class TreasureButton : MonoBehaviour
{
	private Vector3 originalSize;

	public int treasureNumber;

	public GameObject mainMenu;

	public GameObject storeButton;

	public GameObject dailyRewardBanner;

	public GameObject dailyRewardButton;

	public SpriteRenderer storePlusImage;

	public Animator fadeDailyReward;

	public Material pixelPerfect;

	public Material blackWhite;

	private int random;

	public int[] treasureMinGive;

	public int[] treasureMaxGive;

	private void OnEnable()
	{
		// Only chest 2 depends on ads. It gets the normal material and a blue outline when a
		// rewarded video is ready, and otherwise the greyscale material and a grey outline.
		if (treasureNumber == 2)
		{
			if (Advertisement.IsReady("rewardedVideo"))
			{
				GetComponent<SpriteRenderer>().material = pixelPerfect;
				transform.GetChild(0).GetComponent<SpriteRenderer>().material = pixelPerfect;
				transform.GetChild(1).GetComponent<EasyFontTextMesh>().OutlineColor = new Color(0f / 255f, 174f / 255f, 205f / 255f, 1f);
				transform.GetChild(2).GetChild(1).GetComponent<SpriteRenderer>().material = pixelPerfect;
				transform.GetChild(2).GetChild(2).GetComponent<SpriteRenderer>().material = pixelPerfect;
				transform.GetChild(2).GetChild(3).GetComponent<SpriteRenderer>().material = pixelPerfect;
			}
			else
			{
				GetComponent<SpriteRenderer>().material = blackWhite;
				transform.GetChild(0).GetComponent<SpriteRenderer>().material = blackWhite;
				transform.GetChild(1).GetComponent<EasyFontTextMesh>().OutlineColor = new Color(97f / 255f, 97f / 255f, 97f / 255f, 1f);
				transform.GetChild(2).GetChild(1).GetComponent<SpriteRenderer>().material = blackWhite;
				transform.GetChild(2).GetChild(2).GetComponent<SpriteRenderer>().material = blackWhite;
				transform.GetChild(2).GetChild(3).GetComponent<SpriteRenderer>().material = blackWhite;
			}
		}
	}

	private void Start()
	{
		originalSize = transform.localScale;
	}

	public void ShowRewardedAd()
	{
		// If the device is offline or no video is ready, nothing is shown or paid and the banner
		// stays open.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (Advertisement.IsReady("rewardedVideo"))
			{
				ShowOptions options = new ShowOptions
				{
					resultCallback = HandleShowResult
				};
				Advertisement.Show("rewardedVideo", options);
			}
		}
		else
		{
			Debug.Log("No  hay conexion a internet");
		}
	}

	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			// Mirrors OnMouseUp's DailyRewards == 4 branch, paying 5 jewels for the video.
			if (EncryptedPlayerPrefs.GetInt("DailyRewards") == 4)
			{
				Debug.Log("Se le da " + 5 + " joyas");
				CoinParticle.CallNonStaticEmission(5, 0);
				EncryptedPlayerPrefs.SetInt("DailyRewards", 0);
				GetComponent<AudioFromAnim>().PlayAudioSFX(2, 1f);
				EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 5);
			}
			else
			{
				// random was rolled in OnMouseUp before ShowRewardedAd, so the video pays 1.5
				// times that roll, truncated; a roll of 41 becomes 61.
				random = (int)(random * 1.5f);
				Debug.Log("Se le da " + random + " monedas");
				CoinParticle.CallNonStaticEmission(10, 1);
				EncryptedPlayerPrefs.SetInt("DailyCharge", 1);
				EncryptedPlayerPrefs.SetInt("DailyRewards", EncryptedPlayerPrefs.GetInt("DailyRewards") + 1);
				GetComponent<AudioFromAnim>().PlayAudioSFX(1, 1f);
				EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + random);
			}
			StartCoroutine(DeactivateBanner());
			break;
		// A skipped or failed video pays nothing and leaves the banner open, so the chest can be
		// pressed again.
		case ShowResult.Skipped:
			Debug.Log("Se brinco el ad y no hay premio");
			break;
		case ShowResult.Failed:
			Debug.Log("Fallo el ad y no hay premio");
			break;
		}
	}

	private System.Collections.IEnumerator DeactivateBanner()
	{
		// Blocks all banner input at once, so no chest can be pressed again while the banner
		// shrinks.
		foreach (Collider2D collider2D in transform.parent.GetComponentsInChildren<Collider2D>())
		{
			collider2D.enabled = false;
		}
		storePlusImage.enabled = true;
		fadeDailyReward.SetBool("Fade", false);
		dailyRewardButton.GetComponent<SpriteRenderer>().enabled = false;
		dailyRewardButton.GetComponent<CircleCollider2D>().enabled = false;
		dailyRewardButton.gameObject.SetActive(false);
		GetComponent<AudioFromAnim>().PlayAudioSFX2(0, 1f);
		transform.parent.GetComponent<Animator>().SetBool("Grow", false);
		yield return new WaitForSeconds(0.3f);
		// Main-menu colliders come back only after the 0.3 second wait, and then the banner's
		// grandparent is hidden.
		foreach (Collider2D collider2D in mainMenu.GetComponentsInChildren<Collider2D>())
		{
			collider2D.enabled = true;
		}
		dailyRewardButton.GetComponent<CircleCollider2D>().enabled = false;
		transform.parent.parent.gameObject.SetActive(false);
	}

	private void OnMouseDown()
	{
		GetComponent<Animator>().enabled = false;
		transform.localScale *= 0.8f;
	}

	private void OnMouseUp()
	{
		transform.localScale = originalSize;
		GetComponent<Animator>().enabled = true;
		// Particles are emitted from the chest's first child.
		CoinParticle.particlePosition = transform.GetChild(0).position;
		// The fifth claim in each cycle (DailyRewards 4) pays jewels instead of coins: chest 1
		// gives 3, chest 3 gives 6, and chest 2 defers to the video.
		if (EncryptedPlayerPrefs.GetInt("DailyRewards") == 4)
		{
			int n = 0;
			if (treasureNumber == 1)
			{
				n = 3;
				EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + n);
				CoinParticle.CallNonStaticEmission(3, 0);
				EncryptedPlayerPrefs.SetInt("DailyRewards", 0);
				GetComponent<AudioFromAnim>().PlayAudioSFX(2, 1f);
				StartCoroutine(DeactivateBanner());
			}
			else if (treasureNumber == 2)
			{
				ShowRewardedAd();
			}
			else if (treasureNumber == 3)
			{
				n = 6;
				EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + n);
				CoinParticle.CallNonStaticEmission(3, 0);
				EncryptedPlayerPrefs.SetInt("DailyRewards", 0);
				GetComponent<AudioFromAnim>().PlayAudioSFX(2, 1f);
				StartCoroutine(DeactivateBanner());
			}
			return;
		}
		// DailyRewards is 0–3 here and selects that day's range. Integer Random.Range never
		// returns the max, so min 20 and max 30 give 20–29.
		random = UnityEngine.Random.Range(treasureMinGive[EncryptedPlayerPrefs.GetInt("DailyRewards")], treasureMaxGive[EncryptedPlayerPrefs.GetInt("DailyRewards")]);
		if (treasureNumber == 1)
		{
			CoinParticle.CallNonStaticEmission(10, 1);
			GetComponent<AudioFromAnim>().PlayAudioSFX(2, 1f);
			EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + random);
			EncryptedPlayerPrefs.SetInt("DailyCharge", 1);
			EncryptedPlayerPrefs.SetInt("DailyRewards", EncryptedPlayerPrefs.GetInt("DailyRewards") + 1);
			StartCoroutine(DeactivateBanner());
		}
		if (treasureNumber == 2)
		{
			ShowRewardedAd();
		}
		else if (treasureNumber == 3)
		{
			// Chest 3 doubles the roll; for example, 25 becomes 50.
			random *= 2;
			CoinParticle.CallNonStaticEmission(10, 1);
			GetComponent<AudioFromAnim>().PlayAudioSFX(1, 1f);
			EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + random);
			EncryptedPlayerPrefs.SetInt("DailyCharge", 1);
			EncryptedPlayerPrefs.SetInt("DailyRewards", EncryptedPlayerPrefs.GetInt("DailyRewards") + 1);
			StartCoroutine(DeactivateBanner());
		}
	}
}
