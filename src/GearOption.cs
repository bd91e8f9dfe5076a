/*
 * Holds only a public gearCat value and adds no behaviour.
 */
using UnityEngine;

public class GearOption : MonoBehaviour
{
    public int gearCat;
}
