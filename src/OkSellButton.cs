/*
 * Holds only public catSlot, difficulty and sell values, with no behaviour.
 */
using UnityEngine;

public class OkSellButton : MonoBehaviour
{
    public int catSlot;
    public int difficulty;
    public bool sell;
}
