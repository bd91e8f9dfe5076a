using UnityEngine;

/// <summary>
/// One cat of the gear banner: in colour when owned ("CatCharacter" + catType is 1), greyed otherwise.
/// </summary>
public class CatCharacterButton : MonoBehaviour
{
    public int catType;
    public int gearCat;
    public Sprite[] catSprites;
    public Material pixelPerfect, blackWhite;

    public void CatLogic()
    {
        GetComponent<SpriteRenderer>().sprite = catSprites[catType - 1];
        if (EncryptedPlayerPrefs.GetInt("CatCharacter" + catType) == 1)
            GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
        else
            GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
    }
}
