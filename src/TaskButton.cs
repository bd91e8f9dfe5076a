/*
 * Shows the current mission on a menu button and, on release, opens a task banner that describes
 * the mission or its reward. The mission number and the steps still needed live in
 * EncryptedPlayerPrefs under "ActualTask" and "Steps", and a Steps value of 0 marks the mission as
 * complete. OnEnable picks a mission the first time, AssignSteps sets its target, and
 * ActivateBanner fills the banner texts from the same keys. Mission text is built from a
 * "MissionN-1" prefix, the number and a suffix key.
 */
using System;
using UnityEngine;

public class TaskButton : MonoBehaviour
{
	private Vector3 originalSize;

	public GameObject mainMenu;

	public GameObject taskBanner;

	public SpriteRenderer plusSprite;

	public Animator coinsImage;

	public Animator fadeTask;

	public CollectWatchTask collectTask;

	private void OnEnable()
	{
		if (!EncryptedPlayerPrefs.HasKey("ActualTask"))
		{
			// Integer Random.Range excludes its upper bound, so this picks mission 1, 2 or 3.
			EncryptedPlayerPrefs.SetInt("ActualTask", UnityEngine.Random.Range(1, 4));
			AssignSteps();
		}
		// Child 0 is a sprite shown only for a completed task, and child 1 holds the label text.
		if (EncryptedPlayerPrefs.GetInt("Steps") == 0)
		{
			transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
			transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("TaskComplete");
		}
		else
		{
			transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
			transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Mission" + EncryptedPlayerPrefs.GetInt("ActualTask") + "-1") + EncryptedPlayerPrefs.GetInt("Steps") + LocalizationText.GetText("Mission" + EncryptedPlayerPrefs.GetInt("ActualTask") + "-2");
		}
	}

	private void Start()
	{
		originalSize = transform.localScale;
	}

	private void AssignSteps()
	{
		// Targets per mission are 1 → 3, 2 → 100, 3 → 2 and 4 → 500; any other value leaves Steps
		// as it was.
		if (EncryptedPlayerPrefs.GetInt("ActualTask") == 1)
		{
			EncryptedPlayerPrefs.SetInt("Steps", 3);
		}
		else if (EncryptedPlayerPrefs.GetInt("ActualTask") == 2)
		{
			EncryptedPlayerPrefs.SetInt("Steps", 100);
		}
		else if (EncryptedPlayerPrefs.GetInt("ActualTask") == 3)
		{
			EncryptedPlayerPrefs.SetInt("Steps", 2);
		}
		else if (EncryptedPlayerPrefs.GetInt("ActualTask") == 4)
		{
			EncryptedPlayerPrefs.SetInt("Steps", 500);
		}
		transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Mission" + EncryptedPlayerPrefs.GetInt("ActualTask") + "-1") + EncryptedPlayerPrefs.GetInt("Steps") + LocalizationText.GetText("Mission" + EncryptedPlayerPrefs.GetInt("ActualTask") + "-2");
	}

	private void AssignPrize()
	{
		// Missions start at 1 but the reward array is zero-based, so mission 2 reads taskValue[1].
		taskBanner.transform.GetChild(10).GetComponent<EasyFontTextMesh>().Text = "x" + collectTask.taskValue[EncryptedPlayerPrefs.GetInt("ActualTask") - 1];
	}

	private System.Collections.IEnumerator ActivateBanner()
	{
		// Disables every main-menu collider so that only the banner takes input while it is open.
		foreach (Collider2D collider2D in mainMenu.GetComponentsInChildren<Collider2D>())
		{
			collider2D.enabled = false;
		}
		plusSprite.enabled = false;
		taskBanner.transform.parent.gameObject.SetActive(true);
		AssignPrize();
		fadeTask.SetBool("Fade", true);
		coinsImage.enabled = true;
		taskBanner.GetComponent<Animator>().SetBool("Grow", true);
		// A completed mission shows the collect texts and its full target written out literally;
		// otherwise the remaining Steps count is shown.
		if (EncryptedPlayerPrefs.GetInt("Steps") == 0)
		{
			taskBanner.transform.GetChild(2).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Collect");
			taskBanner.transform.GetChild(3).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("TaskComplete");
			taskBanner.transform.GetChild(5).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("RewardText");
			if (EncryptedPlayerPrefs.GetInt("ActualTask") == 1)
			{
				taskBanner.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Mission1-1") + "3" + LocalizationText.GetText("Mission1-2");
			}
			else if (EncryptedPlayerPrefs.GetInt("ActualTask") == 2)
			{
				taskBanner.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Mission2-1") + "100" + LocalizationText.GetText("Mission2-3");
			}
			else if (EncryptedPlayerPrefs.GetInt("ActualTask") == 3)
			{
				taskBanner.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Mission3-1") + "2" + LocalizationText.GetText("Mission3-2");
			}
			else if (EncryptedPlayerPrefs.GetInt("ActualTask") == 4)
			{
				taskBanner.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Mission4-1") + "500" + LocalizationText.GetText("Mission4-2");
			}
		}
		else
		{
			taskBanner.transform.GetChild(2).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("WatchAd");
			taskBanner.transform.GetChild(3).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("CurrentTask");
			// Mission 2 uses its "-3" suffix key here instead of "-2".
			if (EncryptedPlayerPrefs.GetInt("ActualTask") == 2)
			{
				taskBanner.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Mission" + EncryptedPlayerPrefs.GetInt("ActualTask") + "-1") + EncryptedPlayerPrefs.GetInt("Steps") + LocalizationText.GetText("Mission" + EncryptedPlayerPrefs.GetInt("ActualTask") + "-3");
			}
			else
			{
				taskBanner.transform.GetChild(4).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Mission" + EncryptedPlayerPrefs.GetInt("ActualTask") + "-1") + EncryptedPlayerPrefs.GetInt("Steps") + LocalizationText.GetText("Mission" + EncryptedPlayerPrefs.GetInt("ActualTask") + "-2");
			}
			taskBanner.transform.GetChild(5).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("TaskText");
		}
		// The banner's child-0 collider stays off for 0.3 seconds, so the banner cannot be clicked
		// during that time.
		yield return new WaitForSeconds(0.3f);
		taskBanner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
	}

	private void OnMouseDown()
	{
		// Shrinks to 80% while pressed, and OnMouseUp restores the size saved in Start.
		transform.localScale *= 0.8f;
	}

	private void OnMouseUp()
	{
		transform.localScale = originalSize;
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
		StartCoroutine(ActivateBanner());
	}
}
