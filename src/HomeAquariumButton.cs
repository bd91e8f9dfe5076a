/*
 * Returns from the aquarium to the main menu, on a tap of this button or on Escape. The coroutine
 * turns off every collider under the parent. It points the coin and jewel particles at the store
 * counter, fades to black, and turns off the camera child's reverb and low-pass filters. After 0.7
 * s it swaps the backgrounds, shows the main menu with its colliders turned on, and hides the
 * aquarium.
 */
using System.Collections;
using UnityEngine;

public class HomeAquariumButton : MonoBehaviour
{
    Vector3 originalSize;

    public GameObject bGMainMenu;
    public GameObject bGAquarium;
    public GameObject mainMenu;
    public GameObject fishCollectionBanner;
    public AquariumScroll aquariumScroll;

    public Animator fadeBlack;

    public GameObject storeCount;
    public CoinParticle coinParticles;
    public CoinParticle jewelParticles;

    void Start()
    {
        originalSize = transform.localScale;
    }

    void Update()
    {
        // Escape is ignored while the collection banner is executing or its Animator's "Grow" flag
        // is set, so the back key does not leave the aquarium while the banner is open or
        // animating.
        if((Input.GetKeyUp(KeyCode.Escape)) && !fishCollectionBanner.GetComponent<Execute>().execute && !fishCollectionBanner.GetComponent<Animator>().GetBool("Grow"))
        {
            StartCoroutine(ReturnMainMenu());
        }
    }

    IEnumerator ReturnMainMenu()
    {
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 0.3f);

        Collider2D[] childrenCollider = transform.parent.GetComponentsInChildren<Collider2D>();
        foreach (Collider2D childCollider in childrenCollider)
        {
            childCollider.enabled = false;
        }

        // Children 3 and 4 of storeCount become the targets for the coin and jewel particles.
        coinParticles.Target = storeCount.transform.GetChild(3);
        jewelParticles.Target = storeCount.transform.GetChild(4);

        fadeBlack.SetBool("Fade", true);
        Camera.main.transform.GetChild(0).GetComponent<AudioReverbFilter>().enabled = false;
        Camera.main.transform.GetChild(0).GetComponent<AudioLowPassFilter>().enabled = false;
        yield return new WaitForSeconds(0.7f);
        bGAquarium.gameObject.SetActive(false);
        bGMainMenu.gameObject.SetActive(true);

        mainMenu.gameObject.SetActive(true);
        fadeBlack.SetBool("Fade", false);

        // The menu's colliders are turned on only after it is active, because
        // GetComponentsInChildren without true skips inactive objects.
        Collider2D[] mainMenuChildrenCollider = mainMenu.transform.GetComponentsInChildren<Collider2D>();
        foreach (Collider2D mainMenuChildCollider in mainMenuChildrenCollider)
        {
            mainMenuChildCollider.enabled = true;
        }

        // Hiding the parent hides this button too and ends the coroutine, so this step must come
        // last.
        transform.parent.gameObject.SetActive(false);
    }
    void OnMouseDown()
    {
        // Scrolling is turned off on press, so the drag does not move the aquarium while the menu
        // loads.
        aquariumScroll.enabled = false;

        transform.localScale *= 0.8f;
    }

    private void OnMouseUp()
    {
        transform.localScale = originalSize;
        StartCoroutine(ReturnMainMenu());
    }

}
