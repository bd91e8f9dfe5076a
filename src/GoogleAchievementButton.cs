/*
 * A button that opens the game-services achievements screen, signing the user in first if needed.
 * Just before the screen opens, it reports the achievements that the stored progress values
 * qualify for. On iPhone its parent object is disabled as soon as it is enabled. Without network
 * reachability it shows an alert instead. A successful sign-in from here also stores GoogleConnect
 * as 1, the flag that GoogleConnect reads.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class GoogleAchievementButton : MonoBehaviour
{

    Vector3 originalSize;
    void OnEnable()
    {
        // Disables the parent, not just this object, so this button and any siblings leave the
        // scene on iPhone.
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
    /// <summary>
    /// Reports 100% progress for each achievement the stored values qualify for, and only logs the
    /// results. The checks are independent, so one call can send several reports. For example,
    /// Tutorial at 9 with ExtraSlot at 2 sends Tutorial done! now it's my turn!, Finally a partner!
    /// and The more the merrier!.
    /// </summary>
    void AchievementVerification()
    {
        if (EncryptedPlayerPrefs.GetInt("Tutorial") == 9)
        {
            Debug.Log("Revision Tutorial");
            NPBinding.GameServices.ReportProgressWithGlobalID("Tutorial done! now it’s my turn!", 100.0, (bool _success, string _error) =>
            {
                if (_success)
                {
                    Debug.Log("Achievement finished successfully.");
                }
                else
                {
                    Debug.Log("Fail to report progress");
                }
            });
        }
        if (EncryptedPlayerPrefs.GetInt("ExtraSlot") == 1)
        {
            Debug.Log("Revision Segundo Spot");
            NPBinding.GameServices.ReportProgressWithGlobalID("Finally a partner!", 100.0, (bool _success, string _error) =>
            {
                if (_success)
                {
                    Debug.Log("Achievement finished successfully.");
                }
                else
                {
                    Debug.Log("Fail to report progress");
                }
            });
        }
        // ExtraSlot at 2 sends Finally a partner! as well as The more the merrier!, so both are
        // reported whether or not a report was made while the value was 1.
        if (EncryptedPlayerPrefs.GetInt("ExtraSlot") == 2)
        {
            Debug.Log("Revision Segundo Spot");
            NPBinding.GameServices.ReportProgressWithGlobalID("Finally a partner!", 100.0, (bool _success, string _error) =>
            {
                if (_success)
                {
                    Debug.Log("Achievement finished successfully.");
                }
                else
                {
                    Debug.Log("Fail to report progress");
                }
            });
            Debug.Log("Revision Tercer Spot");
            NPBinding.GameServices.ReportProgressWithGlobalID("The more the merrier!", 100.0, (bool _success, string _error) =>
            {
                if (_success)
                {
                    Debug.Log("Achievement finished successfully.");
                }
                else
                {
                    Debug.Log("Fail to report progress");
                }
            });
        }


    }
    void OnMouseDown()
    {
        transform.localScale *= .8f;
    }
    void OnMouseUp()
    {
        transform.localScale = originalSize;
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        // Reachability shows only that a network route exists; if the services themselves cannot
        // be reached, the failure appears as a sign-in error in the log.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // An already signed-in user gets the reports and the screen at once, with no sign-in
            // step.
            if (NPBinding.GameServices.LocalUser.IsAuthenticated)
            {
                AchievementVerification();

                NPBinding.GameServices.ShowAchievementsUI((string _error2) =>
                {
                    Debug.Log("Achievements view dismissed.");
                });
            }
            else
            {

                // Authenticate answers through its callback; the report and the achievements
                // screen follow only a successful sign-in.
                NPBinding.GameServices.LocalUser.Authenticate((bool _success, string _error) =>
                {
                    if (_success)
                    {
                        PlayerPrefs.SetInt("GoogleConnect", 1);
                        Debug.Log("Sign-In Successfully");
                        Debug.Log("Local User Details : " + NPBinding.GameServices.LocalUser);
                        AchievementVerification();
                        NPBinding.GameServices.ShowAchievementsUI((string _error2) =>
                        {
                            Debug.Log("Achievements view dismissed.");
                        });
                    }
                    else
                    {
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
