/*
 * Holds only a public SlotCat value and adds no behaviour.
 */
using UnityEngine;

public class CancelGear : MonoBehaviour
{
    public int SlotCat;
}
