/*
 * Holds only a public gearCat value and adds no behaviour.
 */
using UnityEngine;

public class ReadyButton : MonoBehaviour
{
    public int gearCat;
}
