// Stand-in for EasyTouch (touch gestures): a small replacement that turns the touches the host
// feeds (Touch, Release) into the events the game listens to. The picked object is the one whose
// enabled 2D collider lies under the finger (null on empty water); a swipe's direction comes from
// the finger's movement between touch and release.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Gesture
{
    public int fingerIndex;
    public GameObject pickObject;
    public EasyTouch.SwipeDirection swipe;
    public Vector2 position;

    /// <summary>The world point under the finger, z units in front of the main camera.</summary>
    public Vector3 GetTouchToWordlPoint(float z, bool worldZ = false, Camera camera = null)
    {
        camera = camera ?? Camera.main;
        return new Vector3(position.x, position.y, (camera ? camera.transform.position.z : 0f) + z);
    }
}

public static class EasyTouch
{
    /// <summary>The four directions, as the values 0 to 3 that MiniGame1 compares with its arrow.</summary>
    public enum SwipeDirection { Left, Right, Up, Down }
    public delegate void TouchHandler(Gesture gesture);

    public static event TouchHandler On_TouchStart, On_TouchUp, On_SwipeEnd;
    static readonly Dictionary<int, Vector2> down = new Dictionary<int, Vector2>();
    const float swipeLength = 0.5f;

    static Gesture Make(int finger, Vector2 at) => new Gesture
    {
        fingerIndex = finger,
        position = at,
        pickObject = Host.objects.LastOrDefault(o => o.activeInHierarchy && o.GetComponents<Collider2D>().Any(c => c.enabled && c.Contains(at))),
    };

    /// <summary>A finger touches the screen at a world point.</summary>
    public static void Touch(int finger, Vector2 at)
    {
        down[finger] = at;
        On_TouchStart?.Invoke(Make(finger, at));
    }

    /// <summary>The finger leaves the screen; moved far enough, it ends a swipe.</summary>
    public static void Release(int finger, Vector2 at)
    {
        var gesture = Make(finger, at);
        var from = down.TryGetValue(finger, out var start) ? start : at;
        down.Remove(finger);
        On_TouchUp?.Invoke(gesture);
        var d = at - from;
        if (d.magnitude < swipeLength) return;
        gesture.swipe = System.Math.Abs(d.x) >= System.Math.Abs(d.y)
            ? (d.x < 0 ? SwipeDirection.Left : SwipeDirection.Right)
            : (d.y > 0 ? SwipeDirection.Up : SwipeDirection.Down);
        On_SwipeEnd?.Invoke(gesture);
    }
}
