// Stand-in for Unity's Animator and legacy Animation (Unity is not on this machine): no poses; they
// keep integer parameters and the current state, whose normalizedTime runs 1 per second of play
// (a clip lasts 1 s), and the Animator fires the events of the playing state's clip as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HumanBodyBones
    {
        Hips, LeftUpperLeg, RightUpperLeg, LeftLowerLeg, RightLowerLeg, LeftFoot, RightFoot,
        Spine, Chest, Neck, Head, LeftShoulder, RightShoulder, LeftUpperArm, RightUpperArm,
        LeftLowerArm, RightLowerArm, LeftHand, RightHand
    }

    public enum AvatarIKGoal
    {
        LeftFoot, RightFoot, LeftHand, RightHand
    }

    public struct AnimatorStateInfo
    {
        private readonly string m_Name;
        private readonly float m_NormalizedTime;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            m_Name = name;
            m_NormalizedTime = normalizedTime;
        }

        public float normalizedTime { get { return m_NormalizedTime; } }

        public bool IsName(string name)
        {
            return m_Name == name;
        }
    }

    // An event of a clip: when the state's time passes `time`, the Animator calls functionName on
    // the scripts of its GameObject, with intParameter if the function takes an argument.
    public class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public int intParameter { get; set; }
    }

    // A clip as the host declares it for a state: its events, and whether it loops (then they fire
    // every cycle).
    public class AnimationClip : Object
    {
        public bool isLooping { get; set; }
        public List<AnimationEvent> events { get; } = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent evt)
        {
            events.Add(evt);
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        // Bones handed out by GetBoneTransform, with the pose the animation puts back every frame.
        [NonSerialized]
        private readonly Dictionary<Transform, Quaternion> m_Bones = new Dictionary<Transform, Quaternion>();
        private readonly Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
        private string m_State = "";
        private float m_NormalizedTime;

        // The host's part (a Unity project's controller holds it): the clip a state plays.
        public void SetClip(string stateName, AnimationClip clip)
        {
            m_Clips[stateName] = clip;
        }

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }

        // Float and bool parameters drive no state here and nothing reads them back.
        public void SetFloat(string name, float value) { }
        public void SetBool(string name, bool value) { }
        public void SetInteger(string name, int value) { m_Ints[name] = value; }
        public int GetInteger(string name) { return m_Ints.TryGetValue(name, out int v) ? v : 0; }

        // Without an explicit time, asking for the state already playing keeps it running.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Enter(stateName, normalizedTime);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1,
            float normalizedTimeOffset = float.NegativeInfinity)
        {
            Enter(stateName, normalizedTimeOffset);
        }

        private void Enter(string stateName, float normalizedTime)
        {
            if (!float.IsNegativeInfinity(normalizedTime))
            {
                m_NormalizedTime = normalizedTime;
            }
            else if (stateName != m_State)
            {
                m_NormalizedTime = 0f;
            }
            m_State = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_State, m_NormalizedTime);
        }

        public bool IsInTransition(int layerIndex)
        {
            return false;
        }

        // The descendant named after the bone, bare ("Chest") or rig-prefixed ("mixamorig:Chest").
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            Transform bone = FindBone(transform, humanBoneId.ToString());
            if (bone != null && !m_Bones.ContainsKey(bone))
            {
                m_Bones[bone] = bone.localRotation;
            }
            return bone;
        }

        private static Transform FindBone(Transform parent, string bone)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name == bone || child.name.EndsWith(":" + bone, StringComparison.Ordinal))
                {
                    return child;
                }
                Transform found = FindBone(child, bone);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // No poses: IK goals move nothing.
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }

        // The animation pass: the state's time moves on, the events it passes fire, and the bones get
        // their animated pose back (so LateUpdate offsets on a bone do not pile up, as in Unity).
        private void Update()
        {
            float before = m_NormalizedTime;
            m_NormalizedTime += Time.deltaTime * speed;
            if (m_Clips.TryGetValue(m_State, out AnimationClip clip))
            {
                foreach (AnimationEvent evt in clip.events)
                {
                    float cycle = clip.isLooping ? Math.Max(0f, (float)Math.Ceiling(before - evt.time)) : 0f;
                    if (before <= evt.time + cycle && evt.time + cycle < m_NormalizedTime)
                    {
                        EngineHost.Send(gameObject, evt.functionName, evt.intParameter);
                    }
                }
            }
            foreach (KeyValuePair<Transform, Quaternion> bone in m_Bones)
            {
                if (bone.Key)
                {
                    bone.Key.localRotation = bone.Value;
                }
            }
        }
    }

    public class AnimationState
    {
        public string name { get; internal set; }
        public float speed { get; set; } = 1f;
    }

    // Legacy animation: one state per clip name crossfaded to; foreach gives the states.
    public class Animation : Behaviour, IEnumerable
    {
        [NonSerialized]
        private readonly List<AnimationState> m_States = new List<AnimationState>();

        public void CrossFade(string animation, float fadeLength)
        {
            if (!m_States.Exists(s => s.name == animation))
            {
                m_States.Add(new AnimationState { name = animation });
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_States.GetEnumerator();
        }
    }
}
