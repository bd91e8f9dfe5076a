/*
 * Opens one of two social pages in the system browser on release, chosen by socialButton; any
 * other value only restores the pressed-down scale.
 */
using UnityEngine;

public class SocialMedia : MonoBehaviour
{
    private Vector3 originalSize;
    public int socialButton;//1 Facebook, 2 Twitter

    private void Start()
    {
        originalSize = transform.localScale;
    }

    private void OnMouseDown()
    {
        transform.localScale *= 0.9f;
    }

    private void OnMouseUp()
    {
        transform.localScale = originalSize;
        if (socialButton == 1) Application.OpenURL("https://www.facebook.com/ExampleStudio/");
        else if (socialButton == 2) Application.OpenURL("https://www.twitter.com/ExampleStudio");
    }
}
