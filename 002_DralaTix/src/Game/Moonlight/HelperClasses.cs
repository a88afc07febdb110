/*
 * Small shared types for the Moonlight game: an immutable pairing of a tile and a mirror axis, a
 * UnityEvent that carries a bool, and a group of three audio sources.
 */
using DralaTix.GameMisc;
using DralaTix.Misc;

using System;
using UnityEngine;
using UnityEngine.UI;

namespace DralaTix.Game.Moonlight {
    public struct PointMirror {
        public readonly Point Point;
        public readonly MirrorAxis MirrorAxis;

        public PointMirror(Point point, MirrorAxis mirrorAxis) {
            Point = point;
            MirrorAxis = mirrorAxis;
        }
    }

    /// <summary>
    /// Serializable so the event can be wired up in the Unity inspector.
    /// </summary>
    [Serializable]
    public class OnShootLightDone : UnityEngine.Events.UnityEvent<bool> { }

    [Serializable]
    public class AudioSources {
        public AudioSource Start;
        public AudioSource Final;
        public AudioSource Bounce;
    }
}
