/*
 * Holds only a public jewelCost value and adds no behaviour.
 */
using UnityEngine;

public class PayCountDown : MonoBehaviour
{
    public int jewelCost;
}
