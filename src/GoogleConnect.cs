/*
 * A game-services sign-in toggle whose sprite material shows the connection state: pixelPerfect
 * when connected and blackWhite otherwise. OnEnable picks the material from the stored
 * GoogleConnect flag, network reachability and the live authentication state. OnMouseUp signs out
 * when the flag is 1 and signs in otherwise, then updates the flag and material from the
 * callbacks. On iPhone the object disables itself as soon as it is enabled.
 */
using UnityEngine;
public class GoogleConnect : MonoBehaviour
{

    Vector3 originalSize;
    public Material blackWhite, pixelPerfect;
    VoxelBusters.NativePlugins.LocalUser localUser;
    void OnEnable()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Disables this object itself, whereas the achievement and leaderboard buttons disable
            // their parent.
            gameObject.SetActive(false);
        }
        else
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // pixelPerfect needs all three conditions: a reachable network, the flag at 1 and
                // an authenticated user. A stored 1 without authentication still shows blackWhite.
                if (PlayerPrefs.GetInt("GoogleConnect") == 1)
                {
                    if (NPBinding.GameServices.LocalUser.IsAuthenticated)
                    {
                        GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                    }
                    else
                    {
                        GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                    }
                }
                else
                {
                    GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                }
            }
            else
            {
                GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
            }
        }

    }
    // Use this for initialization
    void Start()
    {
        originalSize = transform.localScale;
    }
    void OnMouseDown()
    {
        transform.localScale *= .8f;
    }
    void OnMouseUp()
    {
        transform.localScale = originalSize;
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        if (PlayerPrefs.GetInt("GoogleConnect") == 1)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // The flag is cleared at once, before the sign-out result arrives, while the
                // material changes only in the success callback.
                PlayerPrefs.SetInt("GoogleConnect", 0);
                NPBinding.GameServices.LocalUser.SignOut((bool _success, string _error) =>
                {
                    if (_success)
                    {
                        Debug.Log("Local user is signed out successfully!");
                        GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                    }
                    else
                    {
                        Debug.Log("Request to signout local user failed.");
                    }

                });
            }
            else
            {
                NPBinding.UI.ShowAlertDialogWithSingleButton("Error", "You're not connected to the Internet", "OK", (string _buttonPressed) =>
                {
                    Debug.Log("Alert dialog closed");
                    Debug.Log("ButtonPressed=" + _buttonPressed);
                });
            }
        }
        else if (Application.internetReachability != NetworkReachability.NotReachable)
        {

            // Any flag value other than 1 leads here, including a missing key, which reads as 0,
            // so the button signs in whenever the flag is not 1.
            NPBinding.GameServices.LocalUser.Authenticate((bool _success, string _error) =>
            {
                if (_success)
                {
                    PlayerPrefs.SetInt("GoogleConnect",1);
                    Debug.Log("Sign-In Successfully");
                    Debug.Log("Local User Details : " + NPBinding.GameServices.LocalUser);
                    GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                }
                else
                {
                    Debug.Log("Sign-In Failed with error " + _error);
                    GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                    // A failed sign-in resets both the flag and the material, so OnEnable and this
                    // method agree that the user is disconnected.
                    PlayerPrefs.SetInt("GoogleConnect", 0);
                }
            });


        }
        else
        {
            NPBinding.UI.ShowAlertDialogWithSingleButton("Error", "Unable to connect to the Internet", "OK", (string _buttonPressed) =>
            {
                Debug.Log("Alert dialog closed");
                Debug.Log("ButtonPressed=" + _buttonPressed);
            });
        }
    }
}
