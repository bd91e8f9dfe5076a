/*
 * Moves from the main menu to the fish aquarium. A press starts GotoCollector, which locks the
 * menu's colliders, stops and filters the menu audio, fades to black and fills the aquarium. After
 * 0.7 s it swaps the backgrounds, enables the aquarium's scrolling and buttons, hides the menu and
 * clears the new-fish flag.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FishCollectorButton : MonoBehaviour {
    Vector3 originalSize;
    public GameObject bGMainMenu;
    public GameObject bGAquarium;
    public GameLogic gameLogic;
    public GameObject aquarium;
    public Animator fadeBlack;
    public Transform coinTarget;
    public Transform jewelTarget;
    public CoinParticle coinParticles;
    public CoinParticle jewelParticles;

    // Use this for initialization
    void Start () {
        originalSize = transform.localScale;
    }

    void OnEnable(){
        // Child 0 is the new-fish badge, shown while NewFish is 1.
        if(EncryptedPlayerPrefs.GetInt("NewFish") == 1)
            transform.GetChild(0).gameObject.SetActive(true);
        else
            transform.GetChild(0).gameObject.SetActive(false);
    }

    IEnumerator GotoCollector () {
        foreach (Collider2D item in transform.parent.GetComponentsInChildren<Collider2D>())
            item.enabled = false;
        // The main camera needs at least two AudioSources; both are stopped before the scene
        // changes.
        Camera.main.GetComponents<AudioSource>()[0].Stop(); 
        Camera.main.GetComponents<AudioSource>()[1].Stop(); 
        Camera.main.transform.GetChild(0).GetComponent<AudioReverbFilter>().enabled = true;
        Camera.main.transform.GetChild(0).GetComponent<AudioLowPassFilter>().enabled = true;
        coinParticles.Target = coinTarget;
        jewelParticles.Target = jewelTarget;
        fadeBlack.SetBool("Fade",true); 
        gameLogic.FillAquarium();
        // The 0.7 s wait lets the fade reach black before the scenery swaps.
        yield return new WaitForSeconds(0.7f);
        bGMainMenu.gameObject.SetActive(false);
        bGAquarium.gameObject.SetActive(true);
        aquarium.gameObject.SetActive(true);
        GetComponent<AudioFromAnim>().PlayAudioBackground1(1,0.1f);
        fadeBlack.SetBool("Fade",false);
        aquarium.transform.GetChild(0).GetComponent<AquariumScroll>().enabled = true;
        aquarium.transform.GetChild(1).GetComponent<CircleCollider2D>().enabled = true;
        aquarium.transform.GetChild(2).GetComponent<CircleCollider2D>().enabled = true;
        transform.parent.gameObject.SetActive(false);
        // Clearing NewFish hides the badge the next time this button is enabled.
        EncryptedPlayerPrefs.SetInt("NewFish",0);
        foreach (Collider2D item in bGAquarium.GetComponentsInChildren<Collider2D>())
            item.enabled = true;
    }

    void OnMouseDown(){
        transform.localScale *= 0.8f;
    }

    void OnMouseUp(){
        transform.localScale = originalSize;
        GetComponent<AudioFromAnim>().PlayAudioSFX(0,0.5f);
        StartCoroutine(GotoCollector());
    }
}
