using UnityEngine;

public class ParticlesAquarium : MonoBehaviour
{
    void OnEnable()
    {
        // Emits one particle at each touch that hits nothing or hits an object whose name contains
        // "Fish".
        EasyTouch.On_TouchStart += On_TouchStart;
    }

    private void On_TouchStart(Gesture gesture)
    {
        if (!gesture.pickObject || gesture.pickObject.name.Contains("Fish"))
        {
            // The particle system is moved to the touch converted to a world point at depth 10,
            // then emits a single particle there.
            transform.position = gesture.GetTouchToWordlPoint(10, false, null);
            GetComponent<ParticleSystem>().Emit(1);
        }
    }
    void OnDisable()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
    }

    void OnDestroy()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
    }
}
