/*
 * Runs the rotating task button. When the stored Steps counter has reached zero, a press pays the
 * task's coin reward and draws a new task. Otherwise a press plays a rewarded video, and only a
 * finished view swaps the current task for a different one. Both paths go through
 * ChangeComponents, which picks the task, sets its step target and rewrites the labels, while
 * FishFoodParticles counts Steps down for task 4.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.ConstrainedExecution;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;
using Random=UnityEngine.Random;

public class CollectWatchTask : MonoBehaviour {
    Vector3 originalSize;

    public GameObject taskButton;
    public CancelTask cancelTask;
    public Material pixelPerfect;
    public Material blackWhite;
    List<int> assignTask;
    /// <summary>
    /// Coin reward per task, indexed by task number minus one, so it needs an entry for every task
    /// up to 4.
    /// </summary>
    public int[] taskValue;

    /// <summary>
    /// A finished task stays pressable even offline, because collecting needs no ad. Otherwise the
    /// collider is turned off whenever no ad can be shown, so OnMouseUp cannot fire.
    /// </summary>
    void OnEnable(){
        if(EncryptedPlayerPrefs.GetInt("Steps") == 0){
            GetComponent<BoxCollider2D>().enabled = true;
            GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
        }else if(Application.internetReachability == NetworkReachability.NotReachable){
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
        }else if(Advertisement.IsReady("rewardedVideo")){
            GetComponent<BoxCollider2D>().enabled = true;
            GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
        }else{
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
        }
    }

    // Use this for initialization
    void Start () {
        originalSize = transform.localScale;
    }

    public void ShowRewardedAd (){
        if(Application.internetReachability != NetworkReachability.NotReachable){
            if(Advertisement.IsReady("rewardedVideo")) { var options = new ShowOptions { resultCallback = HandleShowResult }; Advertisement.Show("rewardedVideo", options); } 
        }else{
            // An offline press gets a native alert instead of an ad.
            NPBinding.UI.ShowAlertDialogWithSingleButton("Error","Unable to connect to the Internet", "OK", (string _buttonPressed) => {
                // Called when dialog is closed
                Debug.Log("Alert dialog closed");
                // Check which button has been pressed
                Debug.Log("ButtonPressed="+_buttonPressed);
            });
        }
    }

    /// <summary>
    /// Skipped and Failed leave the task unchanged.
    /// </summary>
    void HandleShowResult(UnityEngine.Advertisements.ShowResult result) {
        switch (result){
            case UnityEngine.Advertisements.ShowResult.Finished:
                ChangeComponents();
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                break;
            case UnityEngine.Advertisements.ShowResult.Failed:
                break;
        }
    }

    void ChangeComponents(){
        //Select a random task based in rod launches
        assignTask = new List<int>();
        // Task 4 is only offered after at least three rod launches.
        if(EncryptedPlayerPrefs.GetInt("RodLaunches") >= 3)
            assignTask = new List<int>(){1,2,3,4};
        else
            assignTask = new List<int>(){1,2,3};

        // Removing the current task makes the draw pick a different one; with three candidates two
        // remain, with four three remain.
        assignTask.Remove(EncryptedPlayerPrefs.GetInt("ActualTask"));
        EncryptedPlayerPrefs.SetInt("ActualTask",assignTask[Random.Range(0,assignTask.Count)]);
        // Step targets per task: task 1 needs 3, task 2 needs 100, task 3 needs 2 and task 4 needs
        // 500.
        if(EncryptedPlayerPrefs.GetInt("ActualTask") == 1)
            EncryptedPlayerPrefs.SetInt("Steps",3);
        else if(EncryptedPlayerPrefs.GetInt("ActualTask") == 2)
            EncryptedPlayerPrefs.SetInt("Steps",100);
        else if(EncryptedPlayerPrefs.GetInt("ActualTask") == 3)
            EncryptedPlayerPrefs.SetInt("Steps",2);
        else if(EncryptedPlayerPrefs.GetInt("ActualTask") == 4)
            EncryptedPlayerPrefs.SetInt("Steps",500);
        // Hides the done mark, which FishFoodParticles shows when task 4 reaches zero.
        taskButton.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
        transform.parent.GetChild(2).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("WatchAd");
        transform.parent.GetChild(3).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("CurrentTask");
        // The label is the Mission{n}-1 text, the step count, then the Mission{n}-2 text; for task
        // 2 that is the Mission2-1 string, 100, then the Mission2-2 string. The same text also
        // goes to this panel's child 4.
        taskButton.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Mission" + EncryptedPlayerPrefs.GetInt("ActualTask") + "-1") + EncryptedPlayerPrefs.GetInt("Steps") + LocalizationText.GetText("Mission" + EncryptedPlayerPrefs.GetInt("ActualTask") + "-2");
        transform.parent.GetChild(4).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Mission" + EncryptedPlayerPrefs.GetInt("ActualTask") + "-1") + EncryptedPlayerPrefs.GetInt("Steps") + LocalizationText.GetText("Mission" + EncryptedPlayerPrefs.GetInt("ActualTask") + "-2");
        transform.parent.GetChild(5).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("TaskText");
    }

    void OnMouseDown(){
        transform.localScale *= 0.8f;
        // Sibling child 2 shrinks with the button so the two read as one control.
        transform.parent.GetChild(2).localScale *= 0.8f;
    }

    void OnMouseUp(){
        transform.localScale = originalSize;
        transform.parent.GetChild(2).localScale = originalSize;
        // Zero steps means the task is done: pay, draw a new task, then close the banner through
        // cancelTask.
        if(EncryptedPlayerPrefs.GetInt("Steps") == 0){
            CoinParticle.particlePosition = transform.position;
            CoinParticle.CallNonStaticEmission(10,1);//coins
            GetComponent<AudioFromAnim>().PlayAudioSFX(1,1);
            // The reward is looked up before ChangeComponents replaces ActualTask, so the finished
            // task is the one that gets paid.
            EncryptedPlayerPrefs.SetInt("coin_currency_ID",EncryptedPlayerPrefs.GetInt("coin_currency_ID") + taskValue[EncryptedPlayerPrefs.GetInt("ActualTask")-1]);
            ChangeComponents();
            cancelTask.StartCoroutine(cancelTask.DeactivateBanner());
        }else{
            // While the task is not done, pressing offers a video that swaps the task.
            GetComponent<AudioFromAnim>().PlayAudioSFX(0,1);
            ShowRewardedAd();
        }
    }
}
