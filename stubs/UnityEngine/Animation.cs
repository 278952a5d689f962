// Stand-in for Unity's UnityEngine (Unity 4.x API) so the game's scripts run in a console host; not the real engine.
// Animation states (timed only, nothing moves), audio without a sound device, particle emission rate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class TrackedReference { }

    public class AnimationState : TrackedReference
    {
        public string name { get; internal set; }
        public float length { get; internal set; }
        public WrapMode wrapMode { get; set; }
        public int layer { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; }
        public float time { get; set; }
        public bool enabled { get; set; }
        public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }

        internal void Stop() { enabled = false; time = weight = 0; }
        internal void Advance(float dt)
        {
            if (!enabled) return;
            time += dt * speed;
            if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong) time = length > 0 ? time % length : 0;
            else if (wrapMode == WrapMode.ClampForever) time = Math.Min(time, length);
            else if (time >= length || time < 0) Stop();   // Once / Default
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();

        // host side: declares a clip of that length
        public AnimationState AddState(string name, float length)
        {
            m_States.RemoveAll(s => s.name == name);
            var st = new AnimationState { name = name, length = length };
            m_States.Add(st);
            return st;
        }
        public AnimationState this[string name] => m_States.FirstOrDefault(s => s.name == name);
        public IEnumerator GetEnumerator() => m_States.ToArray().GetEnumerator();
        public bool isPlaying => m_States.Any(s => s.enabled);

        AnimationState Get(string name)
        {
            AnimationState s = this[name];
            if (s == null) Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
            return s;
        }

        public bool Play(string name) { CrossFade(name, 0f); return this[name] != null; }
        public void CrossFade(string name, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState st = Get(name);
            if (st == null) return;
            foreach (AnimationState s in m_States)
                if (s != st && (mode == PlayMode.StopAll || s.layer == st.layer)) s.Stop();
            st.time = 0; st.weight = 1; st.enabled = true;
        }
        public void Blend(string name, float targetWeight = 1f, float fadeLength = 0.3f)
        {
            AnimationState st = Get(name);
            if (st == null) return;
            if (targetWeight <= 0) st.Stop();
            else { st.weight = targetWeight; st.enabled = true; }
        }
        public void Stop() { foreach (AnimationState s in m_States) s.Stop(); }
        public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0; }

        internal override void StubCopy(Component src)
        {
            base.StubCopy(src);
            foreach (AnimationState s in ((Animation)src).m_States)
            {
                AnimationState n = AddState(s.name, s.length);
                n.wrapMode = s.wrapMode; n.layer = s.layer; n.speed = s.speed; n.weight = s.weight; n.time = s.time; n.enabled = s.enabled;
            }
        }
        internal override void StubStep(float dt, float realDt)
        {
            if (enabled && m_GO.activeInHierarchy) foreach (AnimationState s in m_States) s.Advance(dt);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; private set; }
    }

    // Plays nothing: a non-looping source stops after its clip's length of real time.
    public class AudioSource : Behaviour
    {
        float m_Left;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public int priority { get; set; } = 128;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; m_Left = isPlaying ? clip.length : 0; }
        public void Stop() { isPlaying = false; }

        internal override void StubCopy(Component src)
        {
            base.StubCopy(src);
            var a = (AudioSource)src;
            clip = a.clip; loop = a.loop; priority = a.priority; isPlaying = a.isPlaying; m_Left = a.m_Left;
        }
        internal override void StubStep(float dt, float realDt)
        {
            if (isPlaying && !loop && (m_Left -= realDt) <= 0) isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate { get; set; } = 10f;
        internal override void StubCopy(Component src) { emissionRate = ((ParticleSystem)src).emissionRate; }
    }
}
