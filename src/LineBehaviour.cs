using UnityEngine;

/// <summary>
/// Keeps the fishing line drawn from the rod tip to the bait.
/// </summary>
public class LineBehaviour : MonoBehaviour
{
    public Transform bait;

    void Update()
    {
        if (bait == null) return;
        GetComponent<LineRenderer>().SetPosition(0, transform.position);
        GetComponent<LineRenderer>().SetPosition(1, bait.position);
    }
}
