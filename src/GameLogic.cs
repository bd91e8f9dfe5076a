using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Shared game state of the main scene: the fish data, the menu music loop, the aquarium and the
/// daily catch data.
/// </summary>
public class GameLogic : MonoBehaviour
{
    public static GameLogic Instance;

    /// <summary>
    /// Fish data by fish id: 75 common fish, then 6 legendary.
    /// </summary>
    public List<Fishes> fishes = new List<Fishes>();
    public IEnumerator musicLoop;
    /// <summary>
    /// One child per fish id, 0 to 80.
    /// </summary>
    public Transform aquariumFishes;
    public GameObject[] balloons;
    public TutorialTexts tutorialTexts;

    void Awake()
    {
        Instance = this;
        EncryptedPlayerPrefs.Init();
        // First run: one '0' digit (not caught) per fish.
        if (!EncryptedPlayerPrefs.HasKey("FishNumbers"))
        {
            EncryptedPlayerPrefs.SetString("FishNumbers", new string('0', 81));
        }
        // First run: climate 1 (day) or 2 (night), by ChangeClimate's clock rule.
        if (!EncryptedPlayerPrefs.HasKey("ActualClimate"))
        {
            int hour = Int32.Parse(DateTime.Now.ToString("HHmm"));
            EncryptedPlayerPrefs.SetInt("ActualClimate", hour >= 600 && hour <= 1759 ? 1 : 2);
        }
    }

    void Start()
    {
        if (PlayerPrefs.GetInt("music") == 1)
        {
            musicLoop = MusicLoop(98);
            StartCoroutine(musicLoop);
        }
    }

    /// <summary>
    /// Plays the music source (child 0 of the main camera) again every seconds.
    /// </summary>
    public IEnumerator MusicLoop(float seconds)
    {
        while (true)
        {
            Camera.main.transform.GetChild(0).GetComponent<AudioSource>().Play();
            yield return new WaitForSeconds(seconds);
        }
    }

    public void FillAquarium()
    {
        string fishCapture = EncryptedPlayerPrefs.GetString("FishNumbers");
        for (int i = 0; i < aquariumFishes.childCount; i++)
        {
            aquariumFishes.GetChild(i).gameObject.SetActive(fishCapture[i] != '0');
        }
    }

    /// <summary>
    /// On a new day the daily catch counts DailyFishes0 to 4 start again from 0.
    /// </summary>
    public void CheckCaughtDaily()
    {
        string today = DateTime.Now.Date.ToString(CultureInfo.InvariantCulture);
        if (EncryptedPlayerPrefs.GetString("DailyFishesDay") != today)
        {
            for (int i = 0; i < 5; i++)
            {
                EncryptedPlayerPrefs.SetInt("DailyFishes" + i, 0);
            }
            EncryptedPlayerPrefs.SetString("DailyFishesDay", today);
        }
    }
}
