/*
 * Holds only public gearCat and maxLifeLine values, with no behaviour.
 */
using UnityEngine;

public class LineButton : MonoBehaviour
{
    public int gearCat;
    public int maxLifeLine;
}
