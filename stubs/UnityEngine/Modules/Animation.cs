// Stand-in for the Unity engine: Animator (keeps the triggers set; states last one second),
// AnimationCurve (linear between keys) and Keyframe.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly List<int> _triggers = new List<int>();

        public static int StringToHash(string name)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (var i = 0; i < 8; i++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return (int)~crc;
        }

        public void SetTrigger(string name)
        {
            if (!GetBool(name))
            {
                _triggers.Add(StringToHash(name));
            }
        }

        /// <summary>
        /// SetTrigger feeds this list, and the list is never emptied, so GetBool stays true for a
        /// trigger name once set; Unity consumes a trigger when a transition uses it.
        /// </summary>
        public bool GetBool(string name) => _triggers.Contains(StringToHash(name));

        /// <summary>
        /// The body is empty, so the animator's state does not change; in Unity, Play switches the
        /// animator to the named state.
        /// </summary>
        public void Play(string stateName)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(1f);

        /// <summary>
        /// Every layer gives one clip with weight 1 here; Unity returns the clips actually playing
        /// on that layer, and the array can be empty.
        /// </summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new[] { new AnimatorClipInfo { weight = 1 } };
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(float length)
        {
            this.length = length;
        }

        public float length { get; }
    }

    public struct AnimatorClipInfo
    {
        public float weight;
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0)
            {
                return 0;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (var i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    var a = keys[i - 1];
                    var b = keys[i];
                    return b.time > a.time ? Mathf.LerpUnclamped(a.value, b.value, (time - a.time) / (b.time - a.time)) : b.value;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
