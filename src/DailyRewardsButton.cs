/*
 * Controls the daily-reward button and its banner. ButtonChecker adds the number of claimed days
 * to the stored cycle start and compares the result with today. From that it decides whether a
 * reward is due, has already been taken, or whether the streak has lapsed and a new cycle must
 * begin tomorrow. Pressing the button opens the banner, marks the claimed days, unlocks the VIP
 * chest when VIPMember is at least 2000 and starts a repeating chest idle animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class DailyRewardsButton : MonoBehaviour {
    Vector3 originalSize;

    public GameObject daysParent;
    public GameObject dailyRewardsBanner;
    public SpriteRenderer storePlusImage;
    public Animator fadeDailyRewards;
    DateTime startDay;
    DateTime actualDate;
    TimeSpan timeleft;
    string timeString;
    public Material pixelPerfect;
    public EasyFontTextMesh vipText;
    public EasyFontTextMesh claimLockedText;
    public SpriteRenderer[] treasureVipImages;

    public Animator[] idleChests;
    /// <summary>
    /// Outline colour for the VIP label once the VIP chest is unlocked.
    /// </summary>
    Color blueOutlineText = new Color(0.0f,0.6627451f,0.7882353f,1.0f);

    /// <summary>
    /// ButtonChecker runs before originalSize is read and may deactivate this object. The banner's
    /// parent starts hidden until a press opens it.
    /// </summary>
    void Awake () {
        ButtonChecker();
        originalSize = transform.localScale;
        dailyRewardsBanner.transform.parent.gameObject.SetActive(false);
    }
    void Start () {
    }

    public void ButtonChecker(){
        EncryptedPlayerPrefs.Init();
        // On the first run, the cycle starts today with no days claimed.
        if(!EncryptedPlayerPrefs.HasKey("DailyRewards")){
            EncryptedPlayerPrefs.SetInt("DailyRewards",0);
            EncryptedPlayerPrefs.SetInt("DailyCharge",0);
            startDay = System.DateTime.Now.Date;
            // Dates are written with the invariant culture so the Parse below reads them back the
            // same way on any device locale.
            EncryptedPlayerPrefs.SetString("FirstDayCicle",startDay.ToString(CultureInfo.InvariantCulture));
        }

        actualDate = System.DateTime.Now.Date;
        startDay = DateTime.Parse(EncryptedPlayerPrefs.GetString("FirstDayCicle"),CultureInfo.InvariantCulture);

        // Example: with cycle start D and 2 claimed days, a reward is due on D+2, the button hides
        // before D+2, and from D+3 on the streak has lapsed.
        if(startDay.AddDays(EncryptedPlayerPrefs.GetInt("DailyRewards")) == actualDate){
            Debug.Log("Continuo el ciclo bien");
            EncryptedPlayerPrefs.SetInt("DailyCharge",0);
            gameObject.SetActive(true);
            GetComponent<SpriteRenderer>().enabled = true;
        }else if(startDay.AddDays(EncryptedPlayerPrefs.GetInt("DailyRewards")) > actualDate){
            Debug.Log("Ya cobraste shavo");
            GetComponent<SpriteRenderer>().enabled = false;
            gameObject.SetActive(false);
        }else if(startDay.AddDays(EncryptedPlayerPrefs.GetInt("DailyRewards")) < actualDate || (EncryptedPlayerPrefs.GetInt("DailyRewards") == 5 && startDay.AddDays(EncryptedPlayerPrefs.GetInt("DailyRewards")) == actualDate)){
            Debug.Log("Inicio el ciclo");
            EncryptedPlayerPrefs.SetInt("DailyCharge",0);
            EncryptedPlayerPrefs.SetInt("DailyRewards",0);
            // The new cycle begins tomorrow, so until then the next check falls into the
            // already-taken case.
            EncryptedPlayerPrefs.SetString("FirstDayCicle",System.DateTime.Now.Date.AddDays(1).ToString(CultureInfo.InvariantCulture));
            gameObject.SetActive(false);
            GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    /// <summary>
    /// Turns off every 2D collider under the parent while the banner is open.
    /// </summary>
    IEnumerator ActivateBanner () {
        foreach (Collider2D item in transform.parent.GetComponentsInChildren<Collider2D>())
            item.enabled = false;
        if(EncryptedPlayerPrefs.GetInt("DailyRewards") >= 1){
            // Children of daysParent are in day order, and the first DailyRewards of them get
            // their mark shown, so there must be at least that many children.
            for (int i=0; i < EncryptedPlayerPrefs.GetInt("DailyRewards"); i++)
                daysParent.transform.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
        }
        if(EncryptedPlayerPrefs.GetInt("VIPMember") >= 2000){
            vipText.OutlineColor = blueOutlineText;
            claimLockedText.Text = LocalizationText.GetText("Claim");
            for (int i=0; i < treasureVipImages.Length; i++)
                treasureVipImages[i].material = pixelPerfect;
        }
        storePlusImage.enabled = false;
        dailyRewardsBanner.transform.parent.gameObject.SetActive(true);
        fadeDailyRewards.SetBool("Fade",true);
        //Sound
        GetComponent<AudioFromAnim>().PlayAudioSFX(0,1);
        dailyRewardsBanner.GetComponent<Animator>().SetBool("Grow",true);
        // The chest colliders are enabled only after this 0.3 s pause, which begins once the Grow
        // animation has started.
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(IdleChest());
        dailyRewardsBanner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
        dailyRewardsBanner.transform.GetChild(1).GetComponent<CircleCollider2D>().enabled = true;
        // Only VIP players can press the third chest.
        if(EncryptedPlayerPrefs.GetInt("VIPMember") >= 2000)
            dailyRewardsBanner.transform.GetChild(2).GetComponent<CircleCollider2D>().enabled = true;
    }

    /// <summary>
    /// Triggers the three chests 1.5 s apart, waits 2 s and then starts itself again, making a 5 s
    /// loop that runs until this object is deactivated; it needs at least three animators.
    /// </summary>
    IEnumerator IdleChest(){
        idleChests[0].SetTrigger("Toing");
        yield return new WaitForSeconds(1.5f);
        idleChests[1].SetTrigger("Toing");
        yield return new WaitForSeconds(1.5f);
        idleChests[2].SetTrigger("Toing");
        yield return new WaitForSeconds(2f);
        StartCoroutine(IdleChest());
    }

    void OnMouseDown(){
        transform.localScale *= 0.8f;
    }

    void OnMouseUp(){
        transform.localScale = originalSize;
        StartCoroutine(ActivateBanner());
    }
}
