/*
 * Restores a saved game from cloud key-value storage when this button is released. Pressing
 * shrinks the button to 80%; releasing restores its scale, plays a sound and runs RestoreData.
 * RestoreData copies each listed key from the cloud store into the encrypted local prefs and then
 * reloads the first scene. A key is copied only when the cloud store has it, so a key missing in
 * the cloud keeps its local value, except for the slot defaults written in the slot loop.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class RestoreButton : MonoBehaviour
{
    /// <summary>
    /// The scale captured in Start; release writes it back, which undoes the 0.8 shrink from
    /// OnMouseDown.
    /// </summary>
    private Vector3 originalSize;

    private void Start()
    {
        originalSize = transform.localScale;
    }

    private void OnMouseDown()
    {
        transform.localScale *= 0.8f;
    }

    private void OnMouseUp()
    {
        transform.localScale = originalSize;
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        RestoreData();

    }

    void RestoreData()
    {
        // Sets the promo change time to now plus three days, formatted by DateTime.ToString in the
        // current culture; it is written every time, not taken from the cloud.
        EncryptedPlayerPrefs.SetString("ChangeDayPromo", DateTime.Now.AddDays(3.0).ToString());

        // Every block follows one pattern: check HasKey, then read and write the same key name
        // locally. Numeric values come back as long and are narrowed to int; under C#'s default
        // unchecked context a value outside the int range wraps rather than throws.
        if (NPBinding.CloudServices.HasKey("FirstDayCicle"))
        {
            // This key and IdleTime below are copied as strings; the other keys are copied as
            // integers.
            EncryptedPlayerPrefs.SetString("FirstDayCicle", NPBinding.CloudServices.GetString("FirstDayCicle"));
        }
        if (NPBinding.CloudServices.HasKey("FishNumbers"))
        {
            EncryptedPlayerPrefs.SetString("FishNumbers", NPBinding.CloudServices.GetString("FishNumbers"));
        }
        if (NPBinding.CloudServices.HasKey("coin_currency_ID"))
        {
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", (int)NPBinding.CloudServices.GetLong("coin_currency_ID"));
        }
        if (NPBinding.CloudServices.HasKey("jewel_currency_ID"))
        {
            EncryptedPlayerPrefs.SetInt("jewel_currency_ID", (int)NPBinding.CloudServices.GetLong("jewel_currency_ID"));
        }
        if (NPBinding.CloudServices.HasKey("Tutorial"))
        {
            EncryptedPlayerPrefs.SetInt("Tutorial", (int)NPBinding.CloudServices.GetLong("Tutorial"));
        }
        if (NPBinding.CloudServices.HasKey("CatCollection"))
        {
            EncryptedPlayerPrefs.SetInt("CatCollection", (int)NPBinding.CloudServices.GetLong("CatCollection"));
        }
        if (NPBinding.CloudServices.HasKey("GearUnlock"))
        {
            EncryptedPlayerPrefs.SetInt("GearUnlock", (int)NPBinding.CloudServices.GetLong("GearUnlock"));
        }
        if (NPBinding.CloudServices.HasKey("TotalBait"))
        {
            EncryptedPlayerPrefs.SetInt("TotalBait", (int)NPBinding.CloudServices.GetLong("TotalBait"));
        }
        if (NPBinding.CloudServices.HasKey("RepairGear"))
        {
            EncryptedPlayerPrefs.SetInt("RepairGear", (int)NPBinding.CloudServices.GetLong("RepairGear"));
        }
        if (NPBinding.CloudServices.HasKey("RodLaunches"))
        {
            EncryptedPlayerPrefs.SetInt("RodLaunches", (int)NPBinding.CloudServices.GetLong("RodLaunches"));
        }
        if (NPBinding.CloudServices.HasKey("FishPorcentage"))
        {
            EncryptedPlayerPrefs.SetInt("FishPorcentage", (int)NPBinding.CloudServices.GetLong("FishPorcentage"));
        }
        if (NPBinding.CloudServices.HasKey("ShareApp"))
        {
            EncryptedPlayerPrefs.SetInt("ShareApp", (int)NPBinding.CloudServices.GetLong("ShareApp"));
        }
        if (NPBinding.CloudServices.HasKey("Later"))
        {
            EncryptedPlayerPrefs.SetInt("Later", (int)NPBinding.CloudServices.GetLong("Later"));
        }
        if (NPBinding.CloudServices.HasKey("DailyRewards"))
        {
            EncryptedPlayerPrefs.SetInt("DailyRewards", (int)NPBinding.CloudServices.GetLong("DailyRewards"));
        }
        if (NPBinding.CloudServices.HasKey("VIPMember"))
        {
            EncryptedPlayerPrefs.SetInt("VIPMember", (int)NPBinding.CloudServices.GetLong("VIPMember"));
        }
        if (NPBinding.CloudServices.HasKey("NewFish"))
        {
            EncryptedPlayerPrefs.SetInt("NewFish", (int)NPBinding.CloudServices.GetLong("NewFish"));
        }
        if (NPBinding.CloudServices.HasKey("FishestoLevel"))
        {
            EncryptedPlayerPrefs.SetInt("FishestoLevel", (int)NPBinding.CloudServices.GetLong("FishestoLevel"));
        }
        if (NPBinding.CloudServices.HasKey("Level"))
        {
            EncryptedPlayerPrefs.SetInt("Level", (int)NPBinding.CloudServices.GetLong("Level"));
        }
        // ExtraSlot is restored before the slot loop because that loop reads the local ExtraSlot
        // to decide which slots to restore; moving it after the loop would gate the slots on the
        // old local value.
        if (NPBinding.CloudServices.HasKey("ExtraSlot"))
        {
            EncryptedPlayerPrefs.SetInt("ExtraSlot", (int)NPBinding.CloudServices.GetLong("ExtraSlot"));
        }
        if (NPBinding.CloudServices.HasKey("TotalCapture"))
        {
            EncryptedPlayerPrefs.SetInt("TotalCapture", (int)NPBinding.CloudServices.GetLong("TotalCapture"));
        }
        if (NPBinding.CloudServices.HasKey("PromoNumber"))
        {
            EncryptedPlayerPrefs.SetInt("PromoNumber", (int)NPBinding.CloudServices.GetLong("PromoNumber"));
        }
        if (NPBinding.CloudServices.HasKey("PromoNotif"))
        {
            EncryptedPlayerPrefs.SetInt("PromoNotif", (int)NPBinding.CloudServices.GetLong("PromoNotif"));
        }
        if (NPBinding.CloudServices.HasKey("DayNight"))
        {
            EncryptedPlayerPrefs.SetInt("DayNight", (int)NPBinding.CloudServices.GetLong("DayNight"));
        }
        if (NPBinding.CloudServices.HasKey("UsedCode1"))
        {
            EncryptedPlayerPrefs.SetInt("UsedCode1", (int)NPBinding.CloudServices.GetLong("UsedCode1"));
        }
        if (NPBinding.CloudServices.HasKey("DaysLogged"))
        {
            EncryptedPlayerPrefs.SetInt("DaysLogged", (int)NPBinding.CloudServices.GetLong("DaysLogged"));
        }
        // DailyFishes0 to DailyFishes4; this family alone starts at index 0.
        for (int i = 0; i < 5; i++)
        {
            if (NPBinding.CloudServices.HasKey("DailyFishes" + i))
            {
                EncryptedPlayerPrefs.SetInt("DailyFishes" + i, (int)NPBinding.CloudServices.GetLong("DailyFishes" + i));
            }
        }
        // MasteryAchievement and MaxLevel share indices 1 to 8.
        for (int i = 1; i < 9; i++)
        {
            if (NPBinding.CloudServices.HasKey("MasteryAchievement" + i))
            {
                EncryptedPlayerPrefs.SetInt("MasteryAchievement" + i, (int)NPBinding.CloudServices.GetLong("MasteryAchievement" + i));
            }
            if (NPBinding.CloudServices.HasKey("MaxLevel" + i))
            {
                EncryptedPlayerPrefs.SetInt("MaxLevel" + i, (int)NPBinding.CloudServices.GetLong("MaxLevel" + i));
            }
        }
        // BaitQuantity1 to BaitQuantity7.
        for (int i = 1; i < 8; i++)
        {
            if (NPBinding.CloudServices.HasKey("BaitQuantity" + i))
            {
                EncryptedPlayerPrefs.SetInt("BaitQuantity" + i, (int)NPBinding.CloudServices.GetLong("BaitQuantity" + i));
            }
        }
        // Per-slot data for slots 1 to 3. Some keys are copied for every slot, while line and rod
        // data are copied only for slots that ExtraSlot unlocks.
        for (int i = 1; i < 4; i++)
        {
            if (NPBinding.CloudServices.HasKey("PossibleCaptureFish" + i))
            {
                EncryptedPlayerPrefs.SetInt("PossibleCaptureFish" + i, (int)NPBinding.CloudServices.GetLong("PossibleCaptureFish" + i));
            }
            if (NPBinding.CloudServices.HasKey("PossibleLevelFish" + i))
            {
                EncryptedPlayerPrefs.SetInt("PossibleLevelFish" + i, (int)NPBinding.CloudServices.GetLong("PossibleLevelFish" + i));
            }
            if (NPBinding.CloudServices.HasKey("IdleTime" + i))
            {
                EncryptedPlayerPrefs.SetString("IdleTime" + i, NPBinding.CloudServices.GetString("IdleTime" + i));
            }
            if (NPBinding.CloudServices.HasKey("CatSelected" + i))
            {
                EncryptedPlayerPrefs.SetInt("CatSelected" + i, (int)NPBinding.CloudServices.GetLong("CatSelected" + i));
            }
            if (NPBinding.CloudServices.HasKey("SelectedBait" + i))
            {
                EncryptedPlayerPrefs.SetInt("SelectedBait" + i, (int)NPBinding.CloudServices.GetLong("SelectedBait" + i));
            }
            if (NPBinding.CloudServices.HasKey("SlotSelectedRod" + i))
            {
                EncryptedPlayerPrefs.SetInt("SlotSelectedRod" + i, (int)NPBinding.CloudServices.GetLong("SlotSelectedRod" + i));
                // Logs the restored rod value to the console, reading it from the cloud store a
                // second time.
                Debug.Log((int)NPBinding.CloudServices.GetLong("SlotSelectedRod" + i));
            }
            // Slot i counts as unlocked when i - 1 <= ExtraSlot. With ExtraSlot 0 only slot 1
            // passes, with 1 slots 1 and 2 pass, and with 2 or more all three pass. For an
            // unlocked slot with no cloud value, the selected line is set to 1 rather than left as
            // is.
            if (i - 1 <= EncryptedPlayerPrefs.GetInt("ExtraSlot"))
            {
                if (NPBinding.CloudServices.HasKey("SlotSelectedLine" + i))
                {
                    EncryptedPlayerPrefs.SetInt("SlotSelectedLine" + i, (int)NPBinding.CloudServices.GetLong("SlotSelectedLine" + i));
                }
                else EncryptedPlayerPrefs.SetInt("SlotSelectedLine" + i, 1);
            }
            if (NPBinding.CloudServices.HasKey("RodLaunchCat" + i))
            {
                EncryptedPlayerPrefs.SetInt("RodLaunchCat" + i, (int)NPBinding.CloudServices.GetLong("RodLaunchCat" + i));
            }
            if (NPBinding.CloudServices.HasKey("PowerUp" + i))
            {
                EncryptedPlayerPrefs.SetInt("PowerUp" + i, (int)NPBinding.CloudServices.GetLong("PowerUp" + i));
            }
            // Rod and line ownership flags Slot{i}Rod1..6 and Slot{i}Line1..6, for example
            // Slot2Rod4; the same ExtraSlot check is read again on each pass.
            for (int j = 1; j < 7; j++)
            {
                if (i - 1 <= EncryptedPlayerPrefs.GetInt("ExtraSlot"))
                {
                    if (NPBinding.CloudServices.HasKey("Slot" + i + "Rod" + j))
                    {
                        EncryptedPlayerPrefs.SetInt("Slot" + i + "Rod" + j, (int)NPBinding.CloudServices.GetLong("Slot" + i + "Rod" + j));
                    }
                    if (NPBinding.CloudServices.HasKey("Slot" + i + "Line" + j))
                    {
                        EncryptedPlayerPrefs.SetInt("Slot" + i + "Line" + j, (int)NPBinding.CloudServices.GetLong("Slot" + i + "Line" + j));
                    }
                }
            }
            // Line life runs over seven indices, one more than the rod and line flags; for an
            // unlocked slot a missing cloud value resets the life to 3.
            for (int j = 1; j < 8; j++)
            {
                if (i - 1 <= EncryptedPlayerPrefs.GetInt("ExtraSlot"))
                {
                    if (NPBinding.CloudServices.HasKey("Slot" + i + "LineLife" + j))
                    {
                        EncryptedPlayerPrefs.SetInt("Slot" + i + "LineLife" + j, (int)NPBinding.CloudServices.GetLong("Slot" + i + "LineLife" + j));
                    }
                    else EncryptedPlayerPrefs.SetInt("Slot" + i + "LineLife" + j, 3);
                }
            }
        }
        // CatCharacter1 to CatCharacter9.
        for (int i = 1; i < 10; i++)
        {
            if (NPBinding.CloudServices.HasKey("CatCharacter" + i))
            {
                EncryptedPlayerPrefs.SetInt("CatCharacter" + i, (int)NPBinding.CloudServices.GetLong("CatCharacter" + i));
            }
        }

        // Loads the scene at build index 0 only after every key has been written, so whatever that
        // scene reads sees the restored values.
        SceneManager.LoadScene(0);
    }
}
