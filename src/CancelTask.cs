using System.Collections;
using UnityEngine;

/// <summary>
/// Closes the task banner and gives the main menu its colliders back.
/// </summary>
public class CancelTask : MonoBehaviour
{
    public GameObject mainMenu;
    public Animator fadeTask;
    public SpriteRenderer storePlusImage;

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
        fadeTask.SetBool("Fade", false);
        transform.parent.GetComponent<Animator>().SetBool("Grow", false);
        storePlusImage.enabled = true;
        yield return new WaitForSeconds(0.3f);
        foreach (Collider2D col in mainMenu.GetComponentsInChildren<Collider2D>())
        {
            col.enabled = true;
        }
        // Deactivating the banner ends this coroutine, so it stays the last step.
        transform.parent.parent.gameObject.SetActive(false);
    }
}
