/*
 * Holds only a public catSlot value and adds no behaviour.
 */
using UnityEngine;

public class SellGarbageButton : MonoBehaviour
{
    public int catSlot;
}
