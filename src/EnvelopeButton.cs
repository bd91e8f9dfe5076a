/*
 * Offers a coin envelope for watching a rewarded video. When enabled, it hides itself if no ad is
 * loaded and ignores presses while any listed banner is grown. A finished video adds 65 coins with
 * a coin burst and hides the envelope.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class EnvelopeButton : MonoBehaviour {
    Vector3 originalSize;
    public GameObject storeButton;
    public Animator[] banners;

    void OnEnable(){
        if(Advertisement.IsReady("rewardedVideo")){
            int banner = 0;
            for (int i = 0; i < banners.Length; i++) {
                // The loop stops at the first grown banner, so banner ends up as 0 or 1.
                if(banners[i].GetBool("Grow")){
                    banner += 1;
                    break;
                }
            }
            if(banner == 0)
                GetComponent<BoxCollider2D>().enabled = true;
            else
                GetComponent<BoxCollider2D>().enabled = false;
        }else{
            // Without a loaded ad the whole envelope, including its parent, is hidden.
            transform.parent.gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start () {
        originalSize = transform.localScale;
    }
    void DeactivateEnvelope () {transform.parent.gameObject.SetActive(false);}

    public void ShowRewardedAd (){
        if(Application.internetReachability != NetworkReachability.NotReachable){
            if(Advertisement.IsReady("rewardedVideo")) { var options = new ShowOptions { resultCallback = HandleShowResult }; Advertisement.Show("rewardedVideo", options); } 
        }
    }

    void HandleShowResult(ShowResult result) {
        switch (result){
            case ShowResult.Finished:
                CoinParticle.particlePosition = transform.position;
                CoinParticle.CallNonStaticEmission(10,1);//coins
                GetComponent<AudioFromAnim>().PlayAudioSFX(1,1);
                // A fixed reward of 65 coins is added to the stored balance.
                EncryptedPlayerPrefs.SetInt("coin_currency_ID",EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 65);
                transform.parent.gameObject.SetActive(false);
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    void OnMouseDown(){
        transform.localScale *= 0.9f;
    }

    void OnMouseUp(){
        transform.localScale = originalSize;
        GetComponent<AudioFromAnim>().PlayAudioSFX(0,0.7f);
        ShowRewardedAd();
    }
}
