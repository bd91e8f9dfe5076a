using UnityEngine;

public class BubbleAquarium : MonoBehaviour
{
    /// <summary>
    /// Subscribed on every enable and removed on disable, so the handler is registered only once
    /// while the object is active.
    /// </summary>
    void OnEnable()
    {
        //Subscribe on event
        EasyTouch.On_TouchStart += On_TouchStart;
    }

    void On_TouchStart(Gesture gesture)
    {
        // Bubble
        if (gesture.pickObject != null && gesture.pickObject.name.Contains("Fish"))
        {
            transform.position = gesture.GetTouchToWordlPoint(10f);
            GetComponent<ParticleSystem>().Emit(10);
        }
    }

    void OnDisable()
    {
        // an object is disabled : need to unsubscribe.
        EasyTouch.On_TouchStart -= On_TouchStart;
    }

    void OnDestroy()
    {
        // an object is destroyed : need to unsubscribe.
        EasyTouch.On_TouchStart -= On_TouchStart;
    }
}
