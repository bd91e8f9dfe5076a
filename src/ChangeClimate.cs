/*
 * Lets the player watch a rewarded video to reroll the weather. The sprite is greyed when offline
 * or when no rewarded ad is loaded. Releasing a press while an ad is ready shows it, and only a
 * finished view changes anything: it picks a new climate, stores it under ActualClimate, tells
 * CancelWeather to close its banner and hides this button and a sibling. Climates come in pairs,
 * where the odd value is the daytime form and the even value is the night form.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;

public class ChangeClimate : MonoBehaviour {
    /// <summary>
    /// Scale captured in Start; the press effect shrinks from it and release restores it.
    /// </summary>
    Vector3 originalSize;
    int random;
    int randomClimate;

    List<int> dayClimates;
    List<int> nightClimates;

    public Material pixelPerfect;
    public Material blackWhite;
    public ClimateLogic climateLogic;
    public CancelWeather cancelWeather;

    /// <summary>
    /// The look is chosen each time the button is enabled and is not refreshed while it stays
    /// enabled.
    /// </summary>
    void OnEnable(){
        if(Application.internetReachability == NetworkReachability.NotReachable)
            GetComponent<SpriteRenderer>().material = blackWhite;
        else if(Advertisement.IsReady("rewardedVideo"))
            GetComponent<SpriteRenderer>().material = pixelPerfect;
        else
            GetComponent<SpriteRenderer>().material = blackWhite;
    }

    // Use this for initialization
    void Start () {
        originalSize = transform.localScale;
    }

    public void ShowRewardedAd (){ 
        var options = new ShowOptions { resultCallback = HandleShowResult }; Advertisement.Show("rewardedVideo", options); 
    }

    /// <summary>
    /// Skipped and Failed only log, so the climate and the button stay as they were.
    /// </summary>
    void HandleShowResult(ShowResult result) {
        switch (result){
            case ShowResult.Finished:
                //Reward player here...
                Debug.Log("Se cambio el clima");
                random = UnityEngine.Random.Range(0,101);
                // Clock time as an HHmm number, e.g. 14:30 gives 1430. Only 600 to 1759 counts as
                // day, so 18:00 (1800) and 05:59 (559) take the night value.
                int hour = Int32.Parse(DateTime.Now.ToString("HHmm"));
                //Si el clima actual es soleado o nublado
                if(EncryptedPlayerPrefs.GetInt("ActualClimate") == 1 || EncryptedPlayerPrefs.GetInt("ActualClimate") == 2){
                    // From climate 1 or 2: Range excludes its upper bound, so 0..45 gives 31 of 46
                    // chances (<= 30) for the 3/4 pair and 15 for the 5/6 pair.
                    random = UnityEngine.Random.Range(0,46);
                    if(random <= 30){
                        if(hour >= 600 && hour <= 1759)
                            randomClimate = 3;
                        else
                            randomClimate = 4;
                    }else{
                        if(hour >= 600 && hour <= 1759)
                            randomClimate = 5;
                        else
                            randomClimate = 6;
                    }
                }else if(EncryptedPlayerPrefs.GetInt("ActualClimate") == 3 || EncryptedPlayerPrefs.GetInt("ActualClimate") == 4){
                    // From climate 3 or 4: 0..70 gives 56 of 71 chances for the 1/2 pair and 15
                    // for the 5/6 pair.
                    random = UnityEngine.Random.Range(0,71);
                    if(random <= 55){
                        if(hour >= 600 && hour <= 1759)
                            randomClimate = 1;
                        else
                            randomClimate = 2;
                    }else{
                        if(hour >= 600 && hour <= 1759)
                            randomClimate = 5;
                        else
                            randomClimate = 6;
                    }
                }else if(EncryptedPlayerPrefs.GetInt("ActualClimate") == 5 || EncryptedPlayerPrefs.GetInt("ActualClimate") == 6){
                    // From climate 5 or 6: 0..84 gives 56 of 85 chances for 1/2 and 29 for 3/4. A
                    // stored value outside 1 to 6 matches no branch, so randomClimate keeps
                    // whatever it last held (0 before any reroll).
                    random = UnityEngine.Random.Range(0,85);
                    if(random <= 55){
                        if(hour >= 600 && hour <= 1759)
                            randomClimate = 1;
                        else
                            randomClimate = 2;
                    }else{
                        if(hour >= 600 && hour <= 1759)
                            randomClimate = 3;
                        else
                            randomClimate = 4;
                    }
                }
                EncryptedPlayerPrefs.SetInt("ActualClimate",randomClimate);
                cancelWeather.changeClimate = true;
                // The coroutine is started on cancelWeather rather than here, so it keeps running
                // after this object is deactivated two lines below.
                cancelWeather.StartCoroutine(cancelWeather.DeactivateBanner());
                // Child 8 of the parent is hidden by index, so reordering the parent's children
                // changes what disappears.
                transform.parent.GetChild(8).gameObject.SetActive(false);
                gameObject.SetActive(false);
                break;
            case ShowResult.Skipped:
                Debug.Log("Se brinco el ad y no cambia el clima");
                break;
            case ShowResult.Failed:
                Debug.Log("Fallo el ad y no cambia el clima");
                break;
        }
    }

    void OnMouseDown(){
        // Press feedback shrinks the button to 80%.
        transform.localScale *= 0.8f;
    }

    void OnMouseUp(){
        transform.localScale = originalSize;
        // When offline or without a loaded ad, a release only restores the size.
        if(Application.internetReachability != NetworkReachability.NotReachable){
            if(Advertisement.IsReady("rewardedVideo")){
                ShowRewardedAd();
            }
        }
    }
}
