/*
 * A button that opens the all-time Captured Fishes leaderboard, signing the user in first when
 * needed and storing GoogleConnect as 1 on success. On iPhone its parent is disabled as soon as it
 * is enabled. With no network reachability it shows an alert instead.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
public class GoogleLeaderboardButton : MonoBehaviour
{

    Vector3 originalSize;
    void OnEnable()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            transform.parent.gameObject.SetActive(false);
        }
    }
    // Use this for initialization
    void Start()
    {
        originalSize = transform.localScale;
    }
    void OnMouseDown()
    {
        // Shrinks to 80% while held. OnMouseUp restores the scale captured in Start and then acts,
        // so the action follows the release rather than the press.
        transform.localScale *= .8f;
    }
    void OnMouseUp()
    {
        transform.localScale = originalSize;
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Checks only the live session, not the stored GoogleConnect flag; an authenticated
            // user skips sign-in.
            if (NPBinding.GameServices.LocalUser.IsAuthenticated)
            {
                NPBinding.GameServices.ShowLeaderboardUIWithGlobalID("Captured Fishes", eLeaderboardTimeScope.ALL_TIME, (string _error2) =>
                {
                    Debug.Log("Leaderboard view dismissed.");
                });
            }
            else
            {

                // The leaderboard opens from this callback, once the sign-in has succeeded.
                NPBinding.GameServices.LocalUser.Authenticate((bool _success, string _error) =>
                {
                    if (_success)
                    {
                        PlayerPrefs.SetInt("GoogleConnect", 1);
                        Debug.Log("Sign-In Successfully");
                        Debug.Log("Local User Details : " + NPBinding.GameServices.LocalUser);
                        NPBinding.GameServices.ShowLeaderboardUIWithGlobalID("Captured Fishes", eLeaderboardTimeScope.ALL_TIME, (string _error2) =>
                        {
                            Debug.Log("Leaderboard view dismissed.");
                        });
                    }
                    else
                    {
                        // A failed sign-in only logs: the leaderboard is not shown and the
                        // GoogleConnect flag keeps its value.
                        Debug.Log("Sign-In Failed with error " + _error);
                    }
                });
            }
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
}
