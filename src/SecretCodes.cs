/*
 * Redeems 8-character secret codes typed into an input field. Each text change calls
 * ValueChangeCheck, which compares the entry with every string in codesWinner. The matching index
 * i selects the reward branch in CorrectCode and the UsedCode{i} flag that marks the code as
 * spent. An unused code shows a smiley and grants coins and jewels, or for index 7 a cat, gear and
 * achievement progress, then clears the field; a spent code shows a frown for half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

public class SecretCodes : MonoBehaviour
{
    /// <summary>
    /// Index into codesWinner of the last accepted code; it is set just before CorrectCode starts,
    /// and CorrectCode reads it.
    /// </summary>
    private int choose;
    public InputField codeText;
    private string errorCode = "T.T";
    /// <summary>
    /// Text of this object's first grandchild, used as the field's placeholder; it shows the same
    /// smiley or frown as the field.
    /// </summary>
    private Text placeholder;

    public AchievementButton catUnlocked;
    public AchievementButton gearUnlocked;

    [HideInInspector]
    public string[] codesWinner;

    private void Start()
    {
        // Runs on every edit, including edits this script makes itself. Those never trigger a
        // redemption, because ":D", ":(" and empty text are not 8 characters long.
        codeText.onValueChanged.AddListener(delegate { ValueChangeCheck(); });
        placeholder = transform.GetChild(0).GetChild(0).GetComponent<Text>();
        // Flags are seeded only when UsedCode1 is missing, so if UsedCode1 already exists, for
        // example after a cloud restore, none of the eight flags are reset.
        if (!EncryptedPlayerPrefs.HasKey("UsedCode1"))
        {
            // Seeds UsedCode0 to UsedCode7, one for each reward branch in CorrectCode.
            for (int i = 0; i < 8; i++)
            {
                EncryptedPlayerPrefs.SetInt("UsedCode" + i, 0);
            }
        }
    }

    IEnumerator CorrectCode()
    {
        // Branches 0 to 6 differ only in their flag and amounts, which rise from 500 coins and 10
        // jewels for code 0 to 50000 coins and 800 jewels for code 6. Each branch emits coin
        // particles at the first child's position and keeps the smiley for one second.
        if (choose == 0)
        {
            codeText.text = ":D";
            placeholder.text = ":D";
            CoinParticle.particlePosition = transform.GetChild(0).position;
            CoinParticle.CallNonStaticEmission(200, 2);
            EncryptedPlayerPrefs.SetInt("UsedCode0", 1);
            GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 500);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 10);
            yield return new WaitForSeconds(1f);
        }
        else if (choose == 1)
        {
            codeText.text = ":D";
            placeholder.text = ":D";
            CoinParticle.particlePosition = transform.GetChild(0).position;
            CoinParticle.CallNonStaticEmission(200, 2);
            EncryptedPlayerPrefs.SetInt("UsedCode1", 1);
            GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 1000);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 20);
            yield return new WaitForSeconds(1f);
        }
        else if (choose == 2)
        {
            codeText.text = ":D";
            placeholder.text = ":D";
            CoinParticle.particlePosition = transform.GetChild(0).position;
            CoinParticle.CallNonStaticEmission(200, 2);
            EncryptedPlayerPrefs.SetInt("UsedCode2", 1);
            GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 2500);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 40);
            yield return new WaitForSeconds(1f);
        }
        else if (choose == 3)
        {
            codeText.text = ":D";
            placeholder.text = ":D";
            CoinParticle.particlePosition = transform.GetChild(0).position;
            CoinParticle.CallNonStaticEmission(200, 2);
            EncryptedPlayerPrefs.SetInt("UsedCode3", 1);
            GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 4500);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 80);
            yield return new WaitForSeconds(1f);
        }
        else if (choose == 4)
        {
            codeText.text = ":D";
            placeholder.text = ":D";
            CoinParticle.particlePosition = transform.GetChild(0).position;
            CoinParticle.CallNonStaticEmission(200, 2);
            EncryptedPlayerPrefs.SetInt("UsedCode4", 1);
            GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 9000);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 170);
            yield return new WaitForSeconds(1f);
        }
        else if (choose == 5)
        {
            codeText.text = ":D";
            placeholder.text = ":D";
            CoinParticle.particlePosition = transform.GetChild(0).position;
            CoinParticle.CallNonStaticEmission(200, 2);
            EncryptedPlayerPrefs.SetInt("UsedCode5", 1);
            GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 20000);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 350);
            yield return new WaitForSeconds(1f);
        }
        else if (choose == 6)
        {
            codeText.text = ":D";
            placeholder.text = ":D";
            CoinParticle.particlePosition = transform.GetChild(0).position;
            CoinParticle.CallNonStaticEmission(200, 2);
            EncryptedPlayerPrefs.SetInt("UsedCode6", 1);
            GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 50000);
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 800);
            yield return new WaitForSeconds(1f);
        }
        else if (choose == 7)
        {
            codeText.text = ":D";
            placeholder.text = ":D";
            EncryptedPlayerPrefs.SetInt("UsedCode7", 1);
            //Agregar el gato
            GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
            // Adds 2000 to the stored VIPMember value rather than setting it to a fixed flag.
            EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 2000);
            EncryptedPlayerPrefs.SetInt("CatCharacter" + 9, 1);
            EncryptedPlayerPrefs.SetInt("Slot1Rod6", 1);
            EncryptedPlayerPrefs.SetInt("Slot2Rod6", 1);
            EncryptedPlayerPrefs.SetInt("Slot3Rod6", 1);
            EncryptedPlayerPrefs.SetInt("Slot1Line6", 1);
            EncryptedPlayerPrefs.SetInt("Slot2Line6", 1);
            EncryptedPlayerPrefs.SetInt("Slot3Line6", 1);
            // The collection count goes up by 1 and the gear count by 6, matching the one cat and
            // six rod and line flags set above; the two achievement buttons then recompute from
            // these values.
            EncryptedPlayerPrefs.SetInt("CatCollection", EncryptedPlayerPrefs.GetInt("CatCollection") + 1);
            EncryptedPlayerPrefs.SetInt("GearUnlock", EncryptedPlayerPrefs.GetInt("GearUnlock") + 6);
            catUnlocked.AchievementProgressLogic();
            gearUnlocked.AchievementProgressLogic();
            float maxProgress = NPBinding.GameServices.GetNoOfStepsForCompletingAchievement("Now the whole gang is complete!");
            int progressBar = EncryptedPlayerPrefs.GetInt("CatCollection");
            // Percent complete: with CatCollection at 5 and 10 steps needed, progress is 5 / 10 ×
            // 100 = 50.0.
            double progress = (((double)progressBar / maxProgress) * 100);
            // Reported without waiting; the callback only logs whether the report succeeded.
            NPBinding.GameServices.ReportProgressWithGlobalID("Now the whole gang is complete!", progress, (_success, _error) =>
            {
                //If operation has successfully finished 
                if (_success)
                    Debug.Log("Achievement finished successfully.");
                else
                    Debug.Log("Fail to report progress");
            });
        }
        // Code 7 has no wait before this line, so its field and placeholder are cleared at once;
        // the other codes keep the smiley for one second.
        codeText.text = string.Empty;
        placeholder.text = string.Empty;
    }

    IEnumerator AlreadyUsed()
    {
        // Shows the frown in both the field and the placeholder and clears them after half a
        // second; the flag stays unchanged.
        codeText.text = ":(";
        placeholder.text = ":(";
        GetComponent<AudioFromAnim>().PlayAudioSFX(1, 1);
        yield return new WaitForSeconds(0.5f);
        codeText.text = string.Empty;
        placeholder.text = string.Empty;
    }

    public void ValueChangeCheck()
    {
        // Only entries of exactly 8 characters are tested, and C# string == compares them
        // case-sensitively and ordinally.
        if (codeText.text.Length == 8)
        {
            for (int i = 0; i < codesWinner.Length; i++)
            {
                if (codeText.text == codesWinner[i])
                {
                    // A flag of 0 redeems the code and 1 reports it as already used; any other
                    // stored value does nothing.
                    if (EncryptedPlayerPrefs.GetInt("UsedCode" + i) == 0)
                    {
                        choose = i;
                        Debug.Log("Codigo Correcto");
                        // Clears the input before the coroutine writes the smiley; the change
                        // event this fires has empty text and so does nothing.
                        codeText.text = null;
                        StartCoroutine(CorrectCode());
                    }
                    else if (EncryptedPlayerPrefs.GetInt("UsedCode" + i) == 1)
                    {
                        StartCoroutine(AlreadyUsed());
                    }
                }
            }
        }
    }
}
