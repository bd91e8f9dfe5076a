/*
 * Steps the fish description view to the previous or next caught fish, skipping uncaught ones in
 * the "FishNumbers" save string. Each release first returns the shown puppet from puppetFishParent
 * to its slot in the collection buttons. It then searches for the new fish, lights its stars, sets
 * its localized name and description, and updates the shared ArrowsFishCollection.pagesSection.
 * Finally it moves the new fish's puppet out of its button into puppetFishParent. The static
 * currentFish links each press to the next and must already name the shown fish when the view
 * opens.
 */
using UnityEngine;

public class ArrowsFishDescription : MonoBehaviour
{
    private Vector3 originalSize;

    public bool leftRight; //left==false && right==true

    /// <summary>
    /// A common fish sits at button currentFish % 15 on page currentFish / 15; a legendary fish
    /// (75–80) sits at button currentFish - 75.
    /// </summary>
    public static int currentFish;

    public GameObject puppetFishParent;
    public GameObject commonFishesButtons;
    public GameObject legendaryFishesButtons;
    public GameObject stars;

    public CancelFishDescription cancelFishDescription;

    public SpriteRenderer typeFishImage;
    public EasyFontTextMesh nameFish, descriptionFish;

    public Animator[] poings;

    public Sprite[] climateSprites;

    private void Start()
    {
        originalSize = transform.localScale;
    }

    private void OnMouseDown()
    {
        transform.localScale = transform.localScale * 0.8f;
    }

    private void OnMouseUp()
    {
        transform.localScale = originalSize;

        GetComponent<AudioFromAnim>().PlayAudioSFX(0);

        char[] ch = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();

        for (int i = 0; i < poings.Length; i++)
        {
            poings[i].SetTrigger("Boing");
        }

        // The puppet is returned before currentFish changes, because the target button and
        // pagesSection still describe the old fish at this point.
        if (currentFish <= 74)
        {
            // Rebind resets the animated pose before the Animator is switched off, so the puppet
            // goes back to its button in its default state.
            puppetFishParent.transform.GetChild(0).GetComponent<Animator>().Rebind();
            puppetFishParent.transform.GetChild(0).GetComponent<Animator>().enabled = false;

            // The moved puppet lands as the last child. Moving it to index pagesSection restores
            // the one-puppet-per-page order that ChangeFishNumber's GetChild(i) relies on.
            puppetFishParent.transform.GetChild(0).parent = commonFishesButtons.transform.GetChild(currentFish % 15).GetChild(1);
            commonFishesButtons.transform.GetChild(currentFish % 15).GetChild(1).GetChild(commonFishesButtons.transform.GetChild(currentFish % 15).GetChild(1).childCount - 1).SetSiblingIndex(ArrowsFishCollection.pagesSection);

            commonFishesButtons.transform.GetChild(currentFish % 15).GetChild(1).GetChild(ArrowsFishCollection.pagesSection).gameObject.SetActive(false);
            commonFishesButtons.transform.GetChild(currentFish % 15).GetChild(1).GetChild(ArrowsFishCollection.pagesSection).localScale = new Vector3(0.8f, 0.8f, 1f);
            commonFishesButtons.transform.GetChild(currentFish % 15).GetChild(1).GetChild(ArrowsFishCollection.pagesSection).localPosition = new Vector3(0f, 0f, 0f);

            foreach (SpriteRenderer s in commonFishesButtons.transform.GetChild(currentFish % 15).GetChild(1).GetChild(ArrowsFishCollection.pagesSection).GetComponentsInChildren<SpriteRenderer>(true))
            {
                // Undoes the +12 sorting raise given when the puppet was shown in the description;
                // the puppet is hidden by now, so inactive sprites are included.
                s.sortingOrder -= 12;
            }
        }
        else
        {
            puppetFishParent.transform.GetChild(0).GetComponent<Animator>().Rebind();
            puppetFishParent.transform.GetChild(0).GetComponent<Animator>().enabled = false;

            // A legendary button holds a single puppet, so the returned puppet becomes child 0
            // again.
            puppetFishParent.transform.GetChild(0).parent = legendaryFishesButtons.transform.GetChild(currentFish - 75).GetChild(1);

            legendaryFishesButtons.transform.GetChild(currentFish - 75).GetChild(1).GetChild(0).gameObject.SetActive(false);
            legendaryFishesButtons.transform.GetChild(currentFish - 75).GetChild(1).GetChild(0).localScale = new Vector3(0.7f, 0.7f, 1f);
            legendaryFishesButtons.transform.GetChild(currentFish - 75).GetChild(1).GetChild(0).localPosition = new Vector3(0f, 0f, 0f);

            // For 75–80, currentFish % 15 equals currentFish - 75 (77 % 15 = 2), so this reaches
            // the same button as above.
            foreach (SpriteRenderer s in legendaryFishesButtons.transform.GetChild(currentFish % 15).GetChild(1).GetChild(0).GetComponentsInChildren<SpriteRenderer>(true))
            {
                s.sortingOrder -= 12;
            }

            // Only fish 77 has these four extra sprites switched off on the way back.
            if (currentFish == 77)
            {
                for (int i = 0; i < 4; i++)
                {
                    legendaryFishesButtons.transform.GetChild(currentFish % 15).GetChild(1).GetChild(0).GetChild(0).GetChild(1).GetChild(i).GetComponent<SpriteRenderer>().enabled = false;
                }
            }
        }

        if (leftRight == false)
        {
            // caughtFound counts caught fish found before the current one, stopping at 2: 1 means
            // the new fish is the first caught one, so this arrow hides itself.
            int caughtFound = 0;

            // The loop runs all the way down, so once caughtFound is 1 currentFish keeps the
            // nearest caught fish below the old one; it is unchanged if there is none.
            for (int i = currentFish - 1; i >= 0; i--)
            {
                if (ch[i] != '0')
                {
                    if (caughtFound == 0)
                    {
                        currentFish = i;

                        caughtFound = 1;
                    }
                    else if (caughtFound == 1)
                    {
                        caughtFound = 2;
                    }
                }
            }

            // Example: with save "3020" and currentFish 2, index 1 is '0' and index 0 is '3', so
            // currentFish becomes 0 and caughtFound stays 1, which hides this arrow. If
            // caughtFound is 0, no caught fish lies below: currentFish is unchanged and both
            // arrows stay visible.
            if (caughtFound == 1)
            {
                GetComponent<BoxCollider2D>().enabled = false;
                GetComponent<SpriteRenderer>().enabled = false;
                transform.parent.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
            }
            else
            {
                GetComponent<BoxCollider2D>().enabled = true;
                GetComponent<SpriteRenderer>().enabled = true;
                transform.parent.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
                transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
            }
        }
        else
        {
            int caughtFound = 0;

            // Same search upwards: currentFish moves to the nearest caught fish above, and
            // caughtFound 1 means it is the last caught one.
            for (int i = currentFish + 1; i < ch.Length; i++)
            {
                if (ch[i] != '0')
                {
                    if (caughtFound == 0)
                    {
                        currentFish = i;

                        caughtFound = 1;
                    }
                    else if (caughtFound == 1)
                    {
                        caughtFound = 2;
                    }
                }
            }

            // Mirrors the left case: 1 hides this arrow, while 0 or 2 leave it visible, and
            // sibling 0 is shown either way.
            if (caughtFound == 1)
            {
                GetComponent<BoxCollider2D>().enabled = false;
                GetComponent<SpriteRenderer>().enabled = false;
                transform.parent.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                transform.parent.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            }
            else
            {
                GetComponent<BoxCollider2D>().enabled = true;
                GetComponent<SpriteRenderer>().enabled = true;
                transform.parent.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                transform.parent.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            }
        }

        // All stars are dimmed, then the first k are lit, where k is the digit saved for the new
        // fish; '2' lights stars 0 and 1.
        for (int n = 0; n < stars.transform.childCount; n++)
        {
            stars.transform.GetChild(n).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.3f);
        }

        if (char.GetNumericValue(ch[currentFish]) != 0)
        {
            for (int n = 1; n <= char.GetNumericValue(ch[currentFish]); n++)
            {
                stars.transform.GetChild(n - 1).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            }
        }

        // The keys are built from the index, for example "FishName47" and "FishDescription47".
        nameFish.Text = LocalizationText.GetText("FishName" + currentFish);

        descriptionFish.Text = LocalizationText.GetText("FishDescription" + currentFish);

        // Equivalent to currentFish / 15 capped at 5, so fish 47 gives page 3. The collection then
        // reopens on the new fish's page, and the puppet is taken from that page's slot.
        if (currentFish >= 0 && currentFish <= 14)
        {
            ArrowsFishCollection.pagesSection = 0;
        }
        else if (currentFish >= 15 && currentFish <= 29)
        {
            ArrowsFishCollection.pagesSection = 1;
        }
        else if (currentFish >= 30 && currentFish <= 44)
        {
            ArrowsFishCollection.pagesSection = 2;
        }
        else if (currentFish >= 45 && currentFish <= 59)
        {
            ArrowsFishCollection.pagesSection = 3;
        }
        else if (currentFish >= 60 && currentFish <= 74)
        {
            ArrowsFishCollection.pagesSection = 4;
        }
        else if (currentFish >= 75 && currentFish <= 80)
        {
            ArrowsFishCollection.pagesSection = 5;
        }

        if (currentFish <= 74)
        {

            // The old puppet left puppetFishParent at the start, so the new puppet becomes its
            // child 0, which the following lines rely on.
            commonFishesButtons.transform.GetChild(currentFish % 15).GetChild(1).GetChild(ArrowsFishCollection.pagesSection).parent = puppetFishParent.transform;
            puppetFishParent.transform.GetChild(0).gameObject.SetActive(true);

            puppetFishParent.transform.GetChild(0).localScale = new Vector3(1.5f, 1.5f, 1f);
            puppetFishParent.transform.GetChild(0).localPosition = new Vector3(0f, 0f, 0f);

            // Only i = currentFish % 15 matches, and then (currentFish - i) / 15 is the page, so
            // fish 47 reads fishes[3] of button 2. climateNumber is 1-based, hence the - 1.
            for (int i = 0; i < 15; i++)
            {
                if (currentFish % 15 == i)
                {
                    int climateNumber = commonFishesButtons.transform.GetChild(i).GetComponent<FishButton>().fishes[(currentFish - i) / 15].climateNumber;

                    typeFishImage.sprite = climateSprites[climateNumber - 1];

                }
            }
        }
        else
        {
            legendaryFishesButtons.transform.GetChild(currentFish - 75).GetChild(1).GetChild(0).parent = puppetFishParent.transform;
            puppetFishParent.transform.GetChild(0).gameObject.SetActive(true);

            puppetFishParent.transform.GetChild(0).localScale = new Vector3(1f, 1f, 1f);

            // Legendary puppets get a vertical offset by fish: 0.9 for 75, 0.5 for 76, 77, 79 and
            // 80, and 0.4 for 78.
            if (currentFish == 75)
            {
                puppetFishParent.transform.GetChild(0).localPosition = new Vector3(0f, 0.9f, 0f);
            }
            else if(currentFish == 76 || currentFish == 77 || currentFish == 79 || currentFish == 80)
            {
                puppetFishParent.transform.GetChild(0).localPosition = new Vector3(0f, 0.5f, 0f);
            }
            else
            {
                puppetFishParent.transform.GetChild(0).localPosition = new Vector3(0f, 0.4f, 0f);
            }

            typeFishImage.sprite = legendaryFishesButtons.transform.GetChild(currentFish - 75).GetComponent<FishButton>().climateSprites[0];
        }

        // The Animator is switched back on only after the puppet sits under puppetFishParent,
        // having been switched off when the previous puppet was returned.
        puppetFishParent.transform.GetChild(0).GetComponent<Animator>().enabled = true;

        foreach(SpriteRenderer s in puppetFishParent.transform.GetChild(0).GetComponentsInChildren<SpriteRenderer>())
        {
            s.sortingOrder += 12;
        }
    }
}
