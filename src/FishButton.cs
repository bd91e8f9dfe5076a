/*
 * Opens the description banner for one fish in the collection, but only for a fish the player has
 * caught. The coroutine first blocks the collection banner's colliders. It then uses the saved
 * "FishNumbers" string to set the arrows, the climate icon, the size markers and the localized
 * texts. It then moves this button's visible fish into puppetFishParent as a larger preview. The
 * banner's own colliders are turned on only after two short waits, so the grow animation plays
 * before any input reaches the banner. It records the open fish in
 * ArrowsFishDescription.currentFish.
 */
using System.Collections;
using UnityEngine;

public class FishButton : MonoBehaviour
{
    Vector3 originalSize;

    public int fishNumber;
    public GameObject fishDescriptionBanner;
    public GameObject fishCollectorBanner;
    public GameObject arrowsFishDescription;

    public GameObject puppetFishParent;

    public CancelFishDescription cancelFishDescription;

    public SpriteRenderer typeFishImage;

    public EasyFontTextMesh nameFish;
    public EasyFontTextMesh descriptionFish;

    public Animator fadeFishDescription;

    public Sprite[] climateSprites;

    public System.Collections.Generic.List<Fishes> fishes = new System.Collections.Generic.List<Fishes>();

    void Start()
    {
        originalSize = transform.localScale;
    }

    IEnumerator ActivateDescription()
    {

        // Passing true reaches colliders on inactive children as well, so nothing in the
        // collection can be pressed while the description is open.
        Collider2D[] childrenCollider = fishCollectorBanner.GetComponentsInChildren<Collider2D>(true);
        
        foreach (Collider2D childColliders in childrenCollider)
        {
            childColliders.enabled = false;
        }

        int count = 0;
        char[] fishCapture = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
        
        for (int i = 0; i < fishCapture.Length; i++)
        {
            if (fishCapture[i] != '0')
            {
                count++;
            }
        }

        // With exactly one fish caught there is nothing to move to, so both arrows are hidden.
        if (count == 1)
        {
            arrowsFishDescription.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
            arrowsFishDescription.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
        }
        else
        {
            int first = 0;
            // The left arrow shows if any fish before this index is caught. The right arrow shows
            // if any fish after it is caught.
            for (int i = fishNumber-1; i >= 0; i--)
            {
                if (fishCapture[i] != '0')
                {
                    first = 1;
                }
            }
            if (first == 1)
            {
                arrowsFishDescription.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;

            }
            else
            {
                arrowsFishDescription.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
            }

            int second = 0;
            for (int i = fishNumber + 1; i < fishCapture.Length; i++)
            {
                if (fishCapture[i] != '0')
                {
                    second = 1;
                }
            }
            if (second == 1)
            {

                arrowsFishDescription.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
            }
            else
            {
                arrowsFishDescription.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
            }
        }
        // For fish 0 to 74, (n - n % 15) / 15 is the same as n / 15, so each group of 15 fish
        // shares one climate entry. Fish 31 uses fishes[2]. climateNumber 1 to 6 selects
        // climateSprites[0] to [5]; any other value keeps the previous sprite. Fish above 74
        // always use climateSprites[0].
        if (fishNumber <= 74)
        {
            if (fishes[((fishNumber - (fishNumber % 15)) / 15)].climateNumber == 1)
            {
                typeFishImage.sprite = climateSprites[0];
            }
            else if (fishes[((fishNumber - (fishNumber % 15)) / 15)].climateNumber == 2)
            {
                typeFishImage.sprite = climateSprites[1];
            }
            else if (fishes[((fishNumber - (fishNumber % 15)) / 15)].climateNumber == 3)
            {
                typeFishImage.sprite = climateSprites[2];
            }
            else if (fishes[((fishNumber - (fishNumber % 15)) / 15)].climateNumber == 4)
            {
                typeFishImage.sprite = climateSprites[3];
            }
            else if (fishes[((fishNumber - (fishNumber % 15)) / 15)].climateNumber == 5)
            {
                typeFishImage.sprite = climateSprites[4];
            }
            else if (fishes[((fishNumber - (fishNumber % 15)) / 15)].climateNumber == 6)
            {
                typeFishImage.sprite = climateSprites[5];
            }
        }
        else
        {
            typeFishImage.sprite = climateSprites[0];
        }


        // All markers under child 4 are first dimmed to 30% alpha. Then the first N are made
        // opaque, where N is this fish's size digit. A digit of 2 lights markers 0 and 1. The
        // digit must not be larger than the marker count.
        for (int i = 0; i < fishDescriptionBanner.transform.GetChild(4).childCount; i++)
        {
            fishDescriptionBanner.transform.GetChild(4).GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.3f);
        }

        if ((int)char.GetNumericValue(fishCapture[fishNumber]) != 0)
        {
            for (int i = 1; i <= (int)char.GetNumericValue(fishCapture[fishNumber]); i++)
            {
                fishDescriptionBanner.transform.GetChild(4).GetChild(i - 1).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1);
            }
        }

        nameFish.Text = LocalizationText.GetText("FishName" + fishNumber);
        descriptionFish.Text = LocalizationText.GetText("FishDescription" + fishNumber);

        ArrowsFishDescription.currentFish = fishNumber;

        fishDescriptionBanner.transform.parent.gameObject.SetActive(true);

        fadeFishDescription.SetBool("Fade", true);

        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);

        fishDescriptionBanner.GetComponent<Animator>().SetBool("Grow", true);
        yield return new WaitForSeconds(0.05f);
        // Waiting 0.05 s lets the banner begin to grow. Then the active children of child 1, the
        // fish visuals, are moved under puppetFishParent.
        for (int i = 0; i < transform.GetChild(1).childCount; i++)
        {
            if (transform.GetChild(1).GetChild(i).gameObject.activeSelf)
            {
                transform.GetChild(1).GetChild(i).parent = puppetFishParent.transform;
            }
        }

        // Fish 0 to 74 are shown at 1.5× scale and centered. Fish 75 and above stay at 1× scale
        // and are raised: 0.9 for 75, 0.5 for 76, 77, 79 and 80, and 0.4 for the rest.
        if (fishNumber <= 74)
        {
            puppetFishParent.transform.GetChild(0).localScale = new Vector3(1.5f, 1.5f, 1f);
            puppetFishParent.transform.GetChild(0).localPosition = new Vector3(0f, 0f, 0f);
        }
        else
        {
            puppetFishParent.transform.GetChild(0).localScale = new Vector3(1f, 1f, 1f);

            if (fishNumber == 75)
            {
                puppetFishParent.transform.GetChild(0).localPosition = new Vector3(0f, 0.9f, 0f);
            }
            else if (fishNumber == 76 || fishNumber == 77 || fishNumber == 79 || fishNumber == 80)
            {
                puppetFishParent.transform.GetChild(0).localPosition = new Vector3(0f, 0.5f, 0f);
            }
            else
            {
                puppetFishParent.transform.GetChild(0).localPosition = new Vector3(0f, 0.4f, 0f);
            }
        }
        

        puppetFishParent.transform.GetChild(0).GetComponent<Animator>().enabled = true;
        SpriteRenderer[] puppetSpriteRenderers = puppetFishParent.transform.GetChild(0).GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer puppetSpriteRenderer in puppetSpriteRenderers)
        {
            // Adding 12 to every sorting order places the preview above the banner's sprites.
            puppetSpriteRenderer.sortingOrder += 12;       
        }

        yield return new WaitForSeconds(0.25f);

        Collider2D[] descriptionColliders = fishDescriptionBanner.GetComponentsInChildren<Collider2D>();

        foreach (Collider2D descriptionCollider in descriptionColliders)
        {
            descriptionCollider.enabled = true;
        }


        // An arrow hidden above also gets its collider turned off, so it cannot be tapped after
        // the description colliders are turned back on.
        if (!arrowsFishDescription.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled)
        {
            arrowsFishDescription.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false; 
        }


        if (!arrowsFishDescription.transform.GetChild(1).GetComponent<SpriteRenderer>().enabled)
        {
            arrowsFishDescription.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    void OnMouseDown()
    {
        GetComponent<Animator>().enabled = false;
        transform.localScale *= 0.8f;
    }

    private void OnMouseUp()
    {
        transform.localScale = originalSize;
        GetComponent<Animator>().enabled = true;
        // fishNumber must be a valid index into the saved string. Uncaught fish ('0') ignore the
        // tap.
        if (EncryptedPlayerPrefs.GetString("FishNumbers")[fishNumber] != '0')
        {
            StartCoroutine(ActivateDescription());
        }
    }
}
