// Stand-in for the Vuforia AR SDK: trackables whose status the host sets (the camera sees or loses
// a card) and which tell their registered handlers; virtual buttons the host presses and releases.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status
        {
            NOT_FOUND,
            DETECTED,
            TRACKED,
            EXTENDED_TRACKED
        }

        readonly List<ITrackableEventHandler> mHandlers = new List<ITrackableEventHandler>();
        Status mStatus;

        public string TrackableName { get; set; }

        public void RegisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler)
        {
            mHandlers.Add(trackableEventHandler);
        }

        /// <summary>Host call: sets a new status and tells each handler the previous and the new one.</summary>
        public void SetStatus(Status status)
        {
            Status previous = mStatus;
            mStatus = status;
            foreach (ITrackableEventHandler handler in mHandlers.ToArray())
            {
                try
                {
                    handler.OnTrackableStateChanged(previous, status);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    public class WordAbstractBehaviour : TrackableBehaviour
    {
    }

    public class WireframeBehaviour : MonoBehaviour
    {
    }

    public interface IVirtualButtonEventHandler
    {
        void OnButtonPressed(VirtualButtonAbstractBehaviour vb);

        void OnButtonReleased(VirtualButtonAbstractBehaviour vb);
    }

    public class VirtualButtonAbstractBehaviour : MonoBehaviour
    {
        readonly List<IVirtualButtonEventHandler> mHandlers = new List<IVirtualButtonEventHandler>();

        public string VirtualButtonName { get; set; }

        public void RegisterEventHandler(IVirtualButtonEventHandler eventHandler)
        {
            mHandlers.Add(eventHandler);
        }

        /// <summary>Host call: the camera sees the button covered.</summary>
        public void Press()
        {
            mHandlers.ForEach(handler => handler.OnButtonPressed(this));
        }

        /// <summary>Host call: the button is uncovered again.</summary>
        public void Release()
        {
            mHandlers.ForEach(handler => handler.OnButtonReleased(this));
        }
    }

    public class VirtualButtonBehaviour : VirtualButtonAbstractBehaviour
    {
    }
}
