/*
 * One of four option texts for music and sound effects, chosen by musicSfx: 1 turns music on, 2
 * turns it off, 3 turns SFX on and 4 turns it off. OnEnable shows the option matching the stored
 * preference in redText with its collider off, and shows the other option gray and clickable.
 * OnMouseUp stores the new choice, starts or stops the audio and re-enables its sibling. In each
 * pair the on option must be child 0 and the off option child 1 of the same parent, as the sibling
 * lookups here and the cancel panels expect.
 */
using UnityEngine;

public class MusicSFX : MonoBehaviour
{
    Vector3 originalSize;
    /// <summary>
    /// With a value outside 1 to 4, OnEnable leaves the text as it is and OnMouseUp only plays the
    /// sound and marks the text selected.
    /// </summary>
    public int musicSfx = 0;
    Color redText = new Color(1, 0.38431373f, 0.23137255f, 1);
    private void OnEnable()
    {
        // Captured on every enable, so the resting scale is taken again each time the object is
        // enabled.
        originalSize = transform.localScale;
        #region Music and SFX settings
        // GetInt returns 0 for a missing key, so a first run treats music and SFX as off, and
        // options 2 and 4 start red and unclickable.
        if (PlayerPrefs.GetInt("music") == 0)
        {
            if (musicSfx == 1)
            {
                GetComponent<EasyFontTextMesh>().FontColorTop = Color.gray;
                GetComponent<BoxCollider2D>().enabled = true;
            }
            else if (musicSfx == 2)
            {
                GetComponent<EasyFontTextMesh>().FontColorTop = redText;
                GetComponent<BoxCollider2D>().enabled = false;
            }
        }

        else if (PlayerPrefs.GetInt("music") == 1)
        {
            if (musicSfx == 1)
            {
                GetComponent<EasyFontTextMesh>().FontColorTop = redText;
                GetComponent<BoxCollider2D>().enabled = false;
            }
            else if (musicSfx == 2)
            {
                GetComponent<EasyFontTextMesh>().FontColorTop = Color.gray;
                GetComponent<BoxCollider2D>().enabled = true;
            }
        }
        if (PlayerPrefs.GetInt("SFX") == 0)
        {
            if (musicSfx == 3)
            {
                GetComponent<EasyFontTextMesh>().FontColorTop = Color.gray;
                GetComponent<BoxCollider2D>().enabled = true;

            }
            else if (musicSfx == 4)
            {
                GetComponent<EasyFontTextMesh>().FontColorTop = redText;
                GetComponent<BoxCollider2D>().enabled = false;
            }
        }

        else if (PlayerPrefs.GetInt("SFX") == 1)
        {
            if (musicSfx == 3)
            {
                GetComponent<EasyFontTextMesh>().FontColorTop = redText;
                GetComponent<BoxCollider2D>().enabled = false;

            }
            else if (musicSfx == 4)
            {
                GetComponent<EasyFontTextMesh>().FontColorTop = Color.gray;
                GetComponent<BoxCollider2D>().enabled = true;
            }
        }
        #endregion
    }
    void OnMouseDown()
    {
        transform.localScale *= .9f;
    }
    void OnMouseUp()
    {
        transform.localScale = originalSize;
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        GetComponent<EasyFontTextMesh>().FontColorTop = redText;
        GetComponent<BoxCollider2D>().enabled = false;
        if (musicSfx == 1)
        {
            PlayerPrefs.SetInt("music", 1);
            // The coroutine is created and started on GameLogic's instance, so it keeps running
            // when this text object is disabled.
            GameLogic.Instance.musicLoop = GameLogic.Instance.MusicLoop(98);
            GameLogic.Instance.StartCoroutine(GameLogic.Instance.musicLoop);
            transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
            transform.parent.GetChild(1).GetComponent<EasyFontTextMesh>().FontColorTop = Color.gray;
        }
        else if (musicSfx == 2)
        {
            PlayerPrefs.SetInt("music", 0);
            // StopAllCoroutines stops every coroutine on GameLogic's instance, not only the music
            // loop.
            GameLogic.Instance.StopAllCoroutines();
            Camera.main.transform.GetChild(0).GetComponent<AudioSource>().Stop();
            transform.parent.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            transform.parent.GetChild(0).GetComponent<EasyFontTextMesh>().FontColorTop = Color.gray;
        }
        else if (musicSfx == 3)
        {
            PlayerPrefs.SetInt("SFX", 1);
            Camera.main.GetComponents<AudioSource>()[0].Play();
            Camera.main.GetComponents<AudioSource>()[0].volume = 0.5f;
            Camera.main.GetComponents<AudioSource>()[1].Play();
            // Source 0 ends at volume 0.7 when ActualClimate is 3 and at 0.3 otherwise.
            if (EncryptedPlayerPrefs.GetInt("ActualClimate") == 3)
            {
                Camera.main.GetComponents<AudioSource>()[0].volume = 0.7f;
            }
            else
            {
                Camera.main.GetComponents<AudioSource>()[0].volume = 0.3f;
            }
            transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
            transform.parent.GetChild(1).GetComponent<EasyFontTextMesh>().FontColorTop = Color.gray;
        }
        else if (musicSfx == 4)
        {
            PlayerPrefs.SetInt("SFX", 0);
            Camera.main.GetComponents<AudioSource>()[0].Stop();
            Camera.main.GetComponents<AudioSource>()[1].Stop();
            transform.parent.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            transform.parent.GetChild(0).GetComponent<EasyFontTextMesh>().FontColorTop = Color.gray;
        }
    }
}
