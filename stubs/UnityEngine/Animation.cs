// Stand-in for the Unity engine's legacy Animation and the Animator. Nothing is animated: states and clips
// keep their time, advancing with the frames, so the scripts see what plays and when it ends. The host gives
// the clips, states and lengths that the animation assets would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		/// <summary>Seconds; the host sets it as the asset would.</summary>
		public float length;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		internal bool playing;
		public float normalizedTime { get { return clip.length == 0 ? 1f : time / clip.length; } set { time = value * clip.length; } }
	}

	public class Animation : Behaviour
	{
		public AnimationClip[] clips = new AnimationClip[0];
		[NonSerialized] Dictionary<string, AnimationState> states;

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new Dictionary<string, AnimationState>();
					foreach (AnimationClip c in clips)
						states[c.name] = new AnimationState { clip = c };
				}
				return states;
			}
		}

		public void AddClip(AnimationClip c, string newName)
		{
			List<AnimationClip> list = new List<AnimationClip>(clips) { c };
			clips = list.ToArray();
			States[newName] = new AnimationState { clip = c };
		}
		public AnimationState this[string name] { get { return States.TryGetValue(name, out AnimationState s) ? s : null; } }
		public AnimationClip GetClip(string name) { return this[name]?.clip; }

		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null)
				return false;
			foreach (AnimationState other in States.Values)
				if (other != s)
					other.playing = false;
			s.playing = true;
			return true;
		}
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }
		public void Stop()
		{
			foreach (AnimationState s in States.Values)
			{
				s.playing = false;
				s.time = 0f;
			}
		}

		internal override void Tick(float deltaTime)
		{
			if (!enabled)
				return;
			foreach (AnimationState s in States.Values)
			{
				if (!s.playing)
					continue;
				s.time += deltaTime * s.speed;
				if (s.time >= s.clip.length || s.time < 0f)
				{
					s.playing = false;
					s.time = 0f;
				}
			}
		}
	}

	public struct AnimatorStateInfo
	{
		internal string name;
		public float normalizedTime { get; internal set; }
		public bool IsName(string stateName) { return name == stateName; }
	}

	public class StateMachineBehaviour
	{
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class Animator : Behaviour
	{
		// Not engine API: one state of the controller asset, given by the host.
		public class State
		{
			public string name;
			public float length = 1f;
			/// <summary>The state that follows once this one has played through, or null to stay.</summary>
			public string next;
			public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
		}

		public List<State> states = new List<State>();
		[NonSerialized] State current;
		[NonSerialized] float stateTime;

		/// <summary>Not engine API: adds a state as the controller asset would; the first is the default state.</summary>
		public State AddState(string name, float length, string next = null, params StateMachineBehaviour[] behaviours)
		{
			State s = new State { name = name, length = length, next = next };
			s.behaviours.AddRange(behaviours);
			states.Add(s);
			return s;
		}

		State Current
		{
			get
			{
				if (current == null && states.Count > 0)
					current = states[0];
				return current;
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			State s = Current;
			if (s == null)
				return new AnimatorStateInfo();
			return new AnimatorStateInfo { name = s.name, normalizedTime = s.length == 0 ? 1f : stateTime / s.length };
		}

		public void Play(string stateName)
		{
			State next = states.Find(s => s.name == stateName);
			if (next == null)
				return;
			Enter(next);
		}
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }

		void Enter(State next)
		{
			State old = Current;
			if (old != null && old != next)
			{
				AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
				foreach (StateMachineBehaviour b in old.behaviours)
					b.OnStateExit(this, info, 0);
			}
			current = next;
			stateTime = 0f;
		}

		internal override void Tick(float deltaTime)
		{
			State s = Current;
			if (s == null || !enabled)
				return;
			stateTime += deltaTime;
			if (stateTime >= s.length && s.next != null)
			{
				State next = states.Find(x => x.name == s.next);
				if (next != null)
					Enter(next);
			}
		}
	}
}
