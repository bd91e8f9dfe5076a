/*
 * When either arrow is released, every cat button shifts its catType one step through the range 1
 * to 9, wrapping at the ends. Each button then runs CatLogic so it shows its new type. The
 * description text is then set from the type of the second child. Pressing shrinks the arrow to
 * 80% and pauses its Animator; releasing restores both and plays a sound.
 */
using UnityEngine;
public class ArrowCats : MonoBehaviour
{
    Vector3 originalSize;

    public bool leftRight;
    public GameObject catButtons;

    public EasyFontTextMesh catDescription;

    void Start()
    {
        // Saved here, before any press changes the scale, so OnMouseUp can restore the exact size.
        originalSize = transform.localScale;
    }
    void OnMouseDown()
    {
        GetComponent<Animator>().enabled = false;
        transform.localScale *= 0.8f;
    }

    void OnMouseUp()
    {
        transform.localScale = originalSize;
        GetComponent<Animator>().enabled = true;
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        // When leftRight is false, each type steps down, so 1 becomes 0 and wraps to 9.
        if (!leftRight)
        {
            for (int i = 0; i < catButtons.transform.childCount; i++)
            {
                // Each child of catButtons must hold a first child that has a CatCharacterButton.
                catButtons.transform.GetChild(i).GetChild(0).GetComponent<CatCharacterButton>().catType--;

                if (catButtons.transform.GetChild(i).GetChild(0).GetComponent<CatCharacterButton>().catType <= 0)
                {
                    catButtons.transform.GetChild(i).GetChild(0).GetComponent<CatCharacterButton>().catType = 9;
                }

                catButtons.transform.GetChild(i).GetChild(0).GetComponent<CatCharacterButton>().CatLogic();
            }
        }
        else
        {
            for (int i = 0; i < catButtons.transform.childCount; i++)
            {
                catButtons.transform.GetChild(i).GetChild(0).GetComponent<CatCharacterButton>().catType++;

                // When leftRight is true, each type steps up, so 9 becomes 10 and wraps to 1.
                if (catButtons.transform.GetChild(i).GetChild(0).GetComponent<CatCharacterButton>().catType >= 10)
                {
                    catButtons.transform.GetChild(i).GetChild(0).GetComponent<CatCharacterButton>().catType = 1;
                }

                catButtons.transform.GetChild(i).GetChild(0).GetComponent<CatCharacterButton>().CatLogic();
            }
        }
        // This runs after all buttons have moved, so it reads the new type. A type of 4 gives the
        // key "CatDescription4". catButtons needs at least two children.
        catDescription.Text = LocalizationText.GetText("CatDescription" + catButtons.transform.GetChild(1).GetChild(0).GetComponent<CatCharacterButton>().catType);

    }
}
