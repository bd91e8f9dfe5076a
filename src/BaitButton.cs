/*
 * Holds only a public gearCat value and adds no behaviour.
 */
using UnityEngine;

public class BaitButton : MonoBehaviour
{
    public int gearCat;
}
