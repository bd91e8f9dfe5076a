/*
 * Pages through a fish collection of five common pages and one legendary page, using two arrow
 * objects that sit as siblings 0 and 1 under one parent. The static pagesSection holds the current
 * page and is shared by both arrows and by ArrowsFishDescription. Releasing an arrow changes the
 * page, then ChangeFishNumber restyles every button from the saved "FishNumbers" string,
 * CheckArrowsActivate hides whichever arrow would leave the range 0–5, and CirclesFadeChecker
 * highlights the page dot. When the arrows are enabled, the left arrow resets everything to page
 * 0.
 */
using UnityEngine;

public class ArrowsFishCollection : MonoBehaviour
{
    /// <summary>
    /// Captured in Start and restored on release, which undoes the 0.8 shrink applied while the
    /// arrow is pressed.
    /// </summary>
    private Vector3 originalSize;

    public bool leftRight; //left==false && right==true

    /// <summary>
    /// OnMouseUp does no clamping; the value stays within 0–5 because CheckArrowsActivate hides
    /// sibling 0 on page 0 and sibling 1 on page 5. Pages 0–4 each show 15 common fish, and page 5
    /// shows the legendary fish starting at save index 75.
    /// </summary>
    public static int pagesSection; 

    public GameObject comunFishesButtons;
    public GameObject legendaryfishesButtons;
    public GameObject circlePages;

    public EasyFontTextMesh counterText;

    /// <summary>
    /// ChangeFishNumber gives pixelPerfect to caught fish and blackWhite to uncaught ones.
    /// </summary>
    public Material pixelPerfect;
    public Material blackWhite;

    private void OnEnable()
    {
        // Both arrows run OnEnable, but only the left one resets the page and redraws; both then
        // set arrow visibility below.
        if (leftRight == false)
        {
            pagesSection = 0;

            // Counts caught fish: every character of "FishNumbers" other than '0' adds one, so a
            // save of "0320" shows "2/81".
            int n = 0;
            foreach (char c in EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray())
            {
                if (c != '0') n++;
            }

            counterText.Text = n + "/81";

            comunFishesButtons.gameObject.SetActive(true);
            legendaryfishesButtons.gameObject.SetActive(false);

            transform.parent.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;

            CirclesFadeChecker();

            ChangeFishNumber();
        }

        // Runs for both arrows and matches what CheckArrowsActivate gives for page 0: sibling 0 is
        // hidden and unclickable, and sibling 1 is shown.
        transform.parent.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
        transform.parent.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
        transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
        transform.parent.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
    }

    private void Start()
    {
        originalSize = transform.localScale;
    }

    public void CirclesFadeChecker()
    {
        // For example, pagesSection 3 leaves the fourth dot opaque and dims every other dot to
        // alpha 0.2.
        for (int n = 0; n < circlePages.transform.childCount; n++)
        {
            if (n == pagesSection) circlePages.transform.GetChild(n).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

            else circlePages.transform.GetChild(n).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.2f);
        }
    }

    /// <summary>
    /// The collider is switched off together with the sprite, so a hidden arrow can't be pressed to
    /// step past either end of 0–5.
    /// </summary>
    public void CheckArrowsActivate()
    {
        if (pagesSection == 0)
        {
            transform.parent.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
            transform.parent.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            transform.parent.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
            transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
        }
        else if (pagesSection == 5)
        {
            transform.parent.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
            transform.parent.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            transform.parent.GetChild(1).GetComponent<SpriteRenderer>().enabled = false;
            transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            transform.parent.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
            transform.parent.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            transform.parent.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
            transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    /// <summary>
    /// Restyles whichever button group the page needs. Caught fish get pixelPerfect and white
    /// sprites; uncaught ones get blackWhite, black silhouettes and dimmed stars. Children 0, 5, 6
    /// and 7 of each button take the material, children 2–4 are the stars, and child 1 holds the
    /// puppet.
    /// </summary>
    public void ChangeFishNumber()
    {
        if(pagesSection == 5) //pagine super
        {
            comunFishesButtons.gameObject.SetActive(false);
            legendaryfishesButtons.gameObject.SetActive(true);

            for (int n = 0; n < legendaryfishesButtons.transform.childCount; n++)
            {
                legendaryfishesButtons.transform.GetChild(n).GetChild(1).GetChild(0).gameObject.SetActive(true);

                // Legendary button n reads save index n + 75, so button 2 reads character 77. A
                // caught legendary fish lights all three stars rather than a counted number.
                if (EncryptedPlayerPrefs.GetString("FishNumbers")[n + 75] == '0')
                {
                    legendaryfishesButtons.transform.GetChild(n).GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                    legendaryfishesButtons.transform.GetChild(n).GetChild(5).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                    legendaryfishesButtons.transform.GetChild(n).GetChild(6).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                    legendaryfishesButtons.transform.GetChild(n).GetChild(7).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;

                    SpriteRenderer[] sprites = legendaryfishesButtons.transform.GetChild(n).GetChild(1).GetChild(0).GetComponentsInChildren<SpriteRenderer>();

                    for (int i = 2; i < 5; i++)
                    {
                        legendaryfishesButtons.transform.GetChild(n).GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.3f);
                    }

                    for (int k = 0; k < sprites.Length; k++)
                    {
                        sprites[k].color = Color.black;
                    }
                }
                else
                {
                    legendaryfishesButtons.transform.GetChild(n).GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                    legendaryfishesButtons.transform.GetChild(n).GetChild(5).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                    legendaryfishesButtons.transform.GetChild(n).GetChild(6).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                    legendaryfishesButtons.transform.GetChild(n).GetChild(7).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;

                    SpriteRenderer[] sprites = legendaryfishesButtons.transform.GetChild(n).GetChild(1).GetChild(0).GetComponentsInChildren<SpriteRenderer>();

                    for (int i = 2; i < 5; i++)
                    {
                        legendaryfishesButtons.transform.GetChild(n).GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                    }

                    for (int k = 0; k < sprites.Length; k++)
                    {
                        sprites[k].color = Color.white;
                    }
                }
            }

        }
        else //pagine comuni
        {
            comunFishesButtons.gameObject.SetActive(true);
            legendaryfishesButtons.gameObject.SetActive(false);

            char[] ch = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();

            for (int n = 0; n < comunFishesButtons.transform.childCount; n++)
            {
                // The same common buttons serve all five pages, so each button's fishNumber is
                // switched to the fish that belongs to the current page.
                comunFishesButtons.transform.GetChild(n).GetComponent<FishButton>().fishNumber = comunFishesButtons.transform.GetChild(n).GetComponent<FishButton>().fishes[pagesSection].fishID;
                               
                // Only child pagesSection under child 1 stays active, so each button shows just
                // the puppet for the current page.
                for (int i = 0; i < 5; i++)
                {
                    if (i == pagesSection)
                    {
                        comunFishesButtons.transform.GetChild(n).GetChild(1).GetChild(i).gameObject.SetActive(true);

                        // The save index is n + 15 * pagesSection, so button 4 on page 2 reads
                        // character 34.
                        if (EncryptedPlayerPrefs.GetString("FishNumbers")[n + 15 * pagesSection] == '0')
                        {
                            comunFishesButtons.transform.GetChild(n).GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                            comunFishesButtons.transform.GetChild(n).GetChild(5).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                            comunFishesButtons.transform.GetChild(n).GetChild(6).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                            comunFishesButtons.transform.GetChild(n).GetChild(7).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;

                            SpriteRenderer[] sprites = comunFishesButtons.transform.GetChild(n).GetChild(1).GetChild(i).GetComponentsInChildren<SpriteRenderer>();

                            for (int s = 2; s < 5; s++)
                            {
                                comunFishesButtons.transform.GetChild(n).GetChild(s).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.3f);
                            }

                            for (int k = 0; k < sprites.Length; k++)
                            {
                                sprites[k].color = Color.black;
                            }
                        }
                        else
                        {
                            comunFishesButtons.transform.GetChild(n).GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                            comunFishesButtons.transform.GetChild(n).GetChild(5).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                            comunFishesButtons.transform.GetChild(n).GetChild(6).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                            comunFishesButtons.transform.GetChild(n).GetChild(7).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;

                            SpriteRenderer[] sprites = comunFishesButtons.transform.GetChild(n).GetChild(1).GetChild(i).GetComponentsInChildren<SpriteRenderer>();

                            for (int s = 2; s < 5; s++)
                            {
                                comunFishesButtons.transform.GetChild(n).GetChild(s).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.3f);
                            }

                            // The number of lit stars k is the digit saved at fishNumber. For '2',
                            // children 2 and 3 become opaque and child 4 stays at 0.3. For a
                            // non-digit, char.GetNumericValue returns -1, so no star is lit.
                            if (char.GetNumericValue(ch[comunFishesButtons.transform.GetChild(n).GetComponent<FishButton>().fishNumber]) != 0)
                            for (int s = 1; s <= char.GetNumericValue(ch[comunFishesButtons.transform.GetChild(n).GetComponent<FishButton>().fishNumber]); s++)
                            {
                                comunFishesButtons.transform.GetChild(n).GetChild(1 + s).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                            }

                            for (int k = 0; k < sprites.Length; k++)
                            {
                                sprites[k].color = Color.white;
                            }
                        }
                    }
                    else comunFishesButtons.transform.GetChild(n).GetChild(1).GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    private void OnMouseDown()
    {
        // Press feedback. OnMouseUp restores originalSize instead of dividing by 0.8, so repeated
        // presses can't make the scale drift.
        transform.localScale = transform.localScale * 0.8f;
    }

    private void OnMouseUp()
    {
        transform.localScale = originalSize;

        GetComponent<AudioFromAnim>().PlayAudioSFX(0);

        // Stepping back from any page up to 5 lands on a common page, so the common group is shown
        // before its Animators are triggered.
        if (leftRight == false)
        {
            pagesSection -= 1;

            comunFishesButtons.gameObject.SetActive(true);
            legendaryfishesButtons.gameObject.SetActive(false);

            for (int n = 0; n < comunFishesButtons.transform.childCount; n++)
            {
                comunFishesButtons.transform.GetChild(n).GetComponent<Animator>().SetTrigger("Boing");
            }
        }
        else
        {
            pagesSection += 1;

            // On reaching page 5 the legendary group is activated first, so the Boing triggers
            // reach Animators on active objects.
            if (pagesSection == 5)
            {
                comunFishesButtons.gameObject.SetActive(false);
                legendaryfishesButtons.gameObject.SetActive(true);

                for (int n = 0; n < legendaryfishesButtons.transform.childCount; n++)
                {
                    legendaryfishesButtons.transform.GetChild(n).GetComponent<Animator>().SetTrigger("Boing");
                }
            }
            else
            {
                for (int n = 0; n < comunFishesButtons.transform.childCount; n++)
                {
                    comunFishesButtons.transform.GetChild(n).GetComponent<Animator>().SetTrigger("Boing");
                }
            }
        }
            // These refresh calls come after the page change, so buttons, arrows and dots all
            // reflect the new pagesSection.
            ChangeFishNumber();

            CheckArrowsActivate();

            CirclesFadeChecker();
    }
}
