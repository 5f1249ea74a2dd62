// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the touch-down event with the object under the finger.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        /// <summary>The object under the touch, or null.</summary>
        public GameObject pickedObject;
    }

    public class EasyTouch
    {
        public delegate void TouchDownHandler(Gesture gesture);

        public static event TouchDownHandler On_TouchDown;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            // Engine.Reset destroys objects without OnDisable, so handlers of the old run are dropped here.
            Engine.Cleared += () => On_TouchDown = null;
        }

        /// <summary>Raises On_TouchDown for a touch on the given object (the host calls this on a touch-down).</summary>
        public static void RaiseTouchDown(GameObject picked)
        {
            if (On_TouchDown == null) return;
            Gesture gesture = new Gesture { pickedObject = picked };
            // As in Unity, a handler that throws is logged and the others still run.
            foreach (TouchDownHandler handler in On_TouchDown.GetInvocationList())
            {
                try { handler(gesture); }
                catch (Exception e) { Engine.Report(e); }
            }
        }
    }
}
