/*
 * Holds only a public gearCat value and adds no behaviour.
 */
using UnityEngine;

public class RodButton : MonoBehaviour
{
    public int gearCat;
}
