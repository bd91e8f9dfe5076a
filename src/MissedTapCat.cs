/*
 * Holds only a public catSlot value and adds no behaviour.
 */
using UnityEngine;

public class MissedTapCat : MonoBehaviour
{
    public int catSlot;
}
