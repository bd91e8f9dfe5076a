using UnityEngine;

/// <summary>
/// execute is true while this component is enabled, so others can tell if its panel is open.
/// </summary>
public class Execute : MonoBehaviour
{
    public bool execute;

    void OnEnable()
    {
        execute = true;
    }

    void OnDisable()
    {
        execute = false;
    }
}
