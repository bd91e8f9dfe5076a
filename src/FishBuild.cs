/*
 * Fills the intro aquarium with fish the player has caught, drawn at random and without repeats
 * from the saved "FishNumbers" string. Each character in that string is a digit for one fish
 * index; any digit other than '0' counts as caught and gives the size. Awake first starts
 * FadeMainMenu, which runs at once up to its first wait. It then builds as many fish as there are
 * caught entries or child slots, whichever is fewer. After four seconds the coroutine swaps in the
 * main menu and hides this intro.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishBuild : MonoBehaviour
{
    public Animator fade;
    public GameLogic gameLogic;
    public GameObject backGround;
    public GameObject mainMenu;

    void Awake()
    {
        int fishCount = 0;
        EncryptedPlayerPrefs.Init();
        // EncryptedPlayerPrefs.Init is called before this read.
        string fishCapture =  EncryptedPlayerPrefs.GetString("FishNumbers");

        List<int> indexCapturedFish = new List<int>();
        List<int> sizeCapturedFish = new List<int>();


        StartCoroutine(FadeMainMenu());

        // The last six characters are never read as fish. With a string of 86 characters, only
        // indexes 0 to 79 are checked.
        for (int i = 0; i < fishCapture.Length -6; i++)
        {

            if (fishCapture[i] != '0')
            {
                indexCapturedFish.Add(i);
                sizeCapturedFish.Add((int)char.GetNumericValue(fishCapture[i]));
            }

        }

        fishCount = indexCapturedFish.Count;

        // Each pass picks a random remaining caught fish and then removes it from both parallel
        // lists, so no fish appears twice.
        for (int i = 0; i < fishCount && i < transform.childCount; i++)
        {
            int extraPartCount = 0;
            int randomIndex = Random.Range(0, indexCapturedFish.Count);
            int value = indexCapturedFish[randomIndex];

            // Size digits 1, 2 and 3 map to scales 0.5, 0.65 and 0.8. Any other nonzero digit
            // leaves the prefab's scale as it is.
            if (sizeCapturedFish[randomIndex] == 1)
            {
                transform.GetChild(i).GetChild(0).localScale = new Vector3(0.5f, 0.5f, 1);
            }
            else if (sizeCapturedFish[randomIndex] == 2)
            {
                transform.GetChild(i).GetChild(0).localScale = new Vector3(0.65f, 0.65f, 1);
            }
            else if (sizeCapturedFish[randomIndex] == 3)
            {
                transform.GetChild(i).GetChild(0).localScale = new Vector3(0.8f, 0.8f, 1);
            }

            sizeCapturedFish.RemoveAt(randomIndex);
            indexCapturedFish.RemoveAt(randomIndex);

            // The fish gets a random spot: x from -2 to 2 and y from -3 to 0.5.
            transform.GetChild(i).localPosition = new Vector3(Random.Range(-2f, 2f), Random.Range(-3, 0.5f), 0);
            
            // The same factor sets the body Animator speed and, times five, the parts Animator
            // speed further down, so the two stay in step.
            float randomAnimatorSpeed = Random.Range(0.6f, 1);
            transform.GetChild(i).GetChild(0).GetComponent<Animator>().speed = randomAnimatorSpeed;
            for (int j = 0; j < transform.GetChild(i).GetChild(0).GetChild(0).childCount; j++)
            {
                // Part children past the fish's partName list are not drawn from its data. They
                // are renamed extraPart0, extraPart1 and so on.
                if(j < gameLogic.fishes[value].partName.Length)
                {
                    transform.GetChild(i).GetChild(0).GetChild(0).GetChild(j).name = gameLogic.fishes[value].partName[j];
                    if(value == 59 && j == 3)
                    {
                        transform.GetChild(i).GetChild(0).GetChild(0).GetChild(j).localScale = new Vector3(1.204f, 1.204f, 1f);
                    }
                    transform.GetChild(i).GetChild(0).GetChild(0).GetChild(j).localPosition = (gameLogic.fishes[value].assetsPositions[j]);
                    transform.GetChild(i).GetChild(0).GetChild(0).GetChild(j).GetComponent<SpriteRenderer>().sprite = gameLogic.fishes[value].sprites[j];
                    // Each fish adds 4 per slot to its parts' sorting order, so later slots draw
                    // above earlier ones. For i = 2 and a sortLayer of 1, the order is 1 + 5 + 8 =
                    // 14.
                    transform.GetChild(i).GetChild(0).GetChild(0).GetChild(j).GetComponent<SpriteRenderer>().sortingOrder = (gameLogic.fishes[value].sortLayer[j] + 5 + (4 * i));

                    // Mirrored fish reuse one sprite for both sides by flipping the parts whose
                    // name contains "Right". flipX is set in both branches so that reused objects
                    // get the correct value.
                    if (gameLogic.fishes[value].isMirrored && gameLogic.fishes[value].partName[j].Contains("Right")) 
                    {
                        transform.GetChild(i).GetChild(0).GetChild(0).GetChild(j).GetComponent<SpriteRenderer>().flipX = true;
                    }
                    else
                    {
                        transform.GetChild(i).GetChild(0).GetChild(0).GetChild(j).GetComponent<SpriteRenderer>().flipX = false;
                    }

                }
                else
                {
                    transform.GetChild(i).GetChild(0).GetChild(0).GetChild(j).name = "extraPart" + extraPartCount;
                    extraPartCount++;
                }
            }

            transform.GetChild(i).gameObject.SetActive(true);
            // Starting layer 1's "VerticalMovement" state at a random normalized time keeps the
            // fish from bobbing in unison.
            transform.GetChild(i).GetChild(0).GetComponent<Animator>().Play("VerticalMovement", 1, Random.Range(0f, 1f));
            transform.GetChild(i).GetChild(0).GetComponent<Animator>().SetFloat("AnimatorSpeed", Random.Range(0.5f, 1.2f));
            transform.GetChild(i).GetChild(0).GetChild(0).GetComponent<Animator>().speed = 5 * randomAnimatorSpeed;
        }
    }

    IEnumerator FadeMainMenu()
    {
        // The music setting defaults to on (1) the first time the game runs.
        if (!PlayerPrefs.HasKey("music"))
        {
            PlayerPrefs.SetInt("music", 1);
        }
        if (PlayerPrefs.GetInt("music") == 1)
        {
            GetComponent<AudioSource>().Play();
        }

        // The fade starts four seconds after Awake. Its Animator is given 0.25 s to cover the
        // screen before the scenes are swapped.
        yield return new WaitForSeconds(4f);
        fade.GetComponent<Animator>().SetBool("Fade",true);

        yield return new WaitForSeconds(0.25f);
        backGround.SetActive(true);
        mainMenu.SetActive(true);
        gameLogic.gameObject.SetActive(true);
        
        fade.GetComponent<Animator>().SetBool("Fade", false);

        // Turning off the grandparent hides the whole intro, this object included. That ends the
        // coroutine, so this must stay the last step.
        transform.parent.parent.gameObject.SetActive(false);
    }

    void Start()
    {

    }
}
