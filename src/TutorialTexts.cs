using UnityEngine;

/// <summary>
/// The tutorial's hint balloons.
/// </summary>
public class TutorialTexts : MonoBehaviour
{
    /// <summary>
    /// Index in GameLogic.balloons of the balloon with the cat-size hint.
    /// </summary>
    public int catSizeBalloon;

    public int CatSizeBalloon()
    {
        return catSizeBalloon;
    }
}
