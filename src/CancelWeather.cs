using System.Collections;
using UnityEngine;

/// <summary>
/// Closes the weather banner; after a climate change it shows the new climate.
/// </summary>
public class CancelWeather : MonoBehaviour
{
    public bool changeClimate;
    public GameObject mainMenu;
    public Animator fadeWeather;
    public ClimateLogic climateLogic;

    Vector3 originalSize;

    void Start()
    {
        originalSize = transform.localScale;
    }

    void Update()
    {
        // The back key only counts while the banner is grown, so it is ignored once closing has
        // begun.
        if (transform.parent.GetComponent<Animator>().GetBool("Grow") && Input.GetKeyUp(KeyCode.Escape))
        {
            StartCoroutine(DeactivateBanner());
        }
    }

    void OnMouseDown()
    {
        transform.localScale *= .8f;
    }

    void OnMouseUp()
    {
        transform.localScale = originalSize;
        StartCoroutine(DeactivateBanner());
    }

    public IEnumerator DeactivateBanner()
    {
        foreach (Collider2D col in transform.parent.GetComponentsInChildren<Collider2D>())
        {
            col.enabled = false;
        }
        fadeWeather.SetBool("Fade", false);
        transform.parent.GetComponent<Animator>().SetBool("Grow", false);
        if (changeClimate)
        {
            changeClimate = false;
            // Off and on again, so ClimateLogic shows the climate just saved.
            climateLogic.gameObject.SetActive(false);
            climateLogic.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(0.3f);
        foreach (Collider2D col in mainMenu.GetComponentsInChildren<Collider2D>())
        {
            col.enabled = true;
        }
        // Deactivating the banner ends this coroutine, so it stays the last step.
        transform.parent.parent.gameObject.SetActive(false);
    }
}
