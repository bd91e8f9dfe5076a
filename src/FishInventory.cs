/*
 * Opens the fish collection banner from the aquarium. On press, the aquarium scroll, every
 * aquarium fish collider and the touch particles are turned off, so the touch does not reach the
 * scene. On release, the button and its sibling are disabled, the banner fades and grows in, and
 * after 0.3 s its colliders are turned on. The left arrow's collider is left disabled.
 */
using System.Collections;
using UnityEngine;

public class FishInventory : MonoBehaviour
{
    Vector3 originalSize;

    public GameObject fishCollectionBanner;
    public GameObject arrowsFishCollection;
    public GameObject touchParticles;

    public AquariumScroll aquariumScroll;
    public Animator fadeFishCollection;
    public Transform aquiariumFishesParent;


    void Awake()
    {
        // The banner's parent starts hidden, whatever its state in the scene.
        fishCollectionBanner.transform.parent.gameObject.SetActive(false);
    }

    void Start()
    {
        originalSize = transform.localScale;
    }

    IEnumerator ActivateFishCollectorBanner()
    {
        GetComponent<CircleCollider2D>().enabled = false;
        // The sibling at index 1 of the parent is disabled too, so neither button can open the
        // banner twice.
        transform.parent.GetChild(1).GetComponent<CircleCollider2D>().enabled = false;

        fishCollectionBanner.transform.parent.gameObject.SetActive(true);
        fadeFishCollection.SetBool("Fade", true);


        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);

        fishCollectionBanner.GetComponent<Animator>().SetBool("Grow", true);
        yield return new WaitForSeconds(0.3f);

        // Including inactive children means banner parts that are hidden still have their
        // colliders turned on.
        Collider2D[] bannerColliders = fishCollectionBanner.transform.GetComponentsInChildren<Collider2D>(true);

        foreach (Collider2D bannerCollider in bannerColliders)
        {
            bannerCollider.enabled = true;
        }

        // This runs after the loop turns on all colliders, so child 0, the left arrow, ends up
        // disabled.
        arrowsFishCollection.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;

    }

    void OnMouseDown()
    {
        aquariumScroll.enabled = false;

        for (int i = 0; i < aquiariumFishesParent.childCount; i++)
        {
            aquiariumFishesParent.GetChild(i).GetComponent<CircleCollider2D>().enabled = false;

        }


        touchParticles.SetActive(false);
        transform.localScale *= 0.8f;
    }

    private void OnMouseUp()
    {
        transform.localScale = originalSize;
        StartCoroutine(ActivateFishCollectorBanner());
    }
}
