// Stand-in for Unity's legacy Animation component, AnimationState and AnimationClip: clips are added
// by name, played one at a time, and advance with the frames; no curves are evaluated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		// Host side: the clip's length in seconds.
		public float length { get; set; } = 1f;
	}

	public class AnimationState
	{
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float time { get; set; }
		public bool enabled { get; set; }
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

		// Host side: the pose the last Sample() applied, "clip@time" for each enabled state.
		public string sampledPose { get; private set; }

		// Null for an unknown clip (or a null name).
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (name == null || !m_states.TryGetValue(name, out state))
				{
					return null;
				}
				return state;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in m_states.Values)
				{
					if (state.enabled)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_states[newName] = new AnimationState { name = newName, clip = clip };
		}

		// Stops (and rewinds) every other clip and enables this one; a clip already playing is not
		// rewound. False for an unknown clip.
		public bool Play(string animation)
		{
			AnimationState played = this[animation];
			if (played == null)
			{
				return false;
			}
			foreach (AnimationState state in m_states.Values)
			{
				if (state != played)
				{
					state.enabled = false;
					state.time = 0;
				}
			}
			played.enabled = true;
			return true;
		}

		// Applies the enabled states at their current time.
		public void Sample()
		{
			List<string> pose = new List<string>();
			foreach (AnimationState state in m_states.Values)
			{
				if (state.enabled)
				{
					pose.Add(state.name + "@" + state.time.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
			}
			sampledPose = string.Join(",", pose);
		}

		// Playing clips advance by the frame's time and stop at their end.
		private void Update()
		{
			foreach (AnimationState state in m_states.Values)
			{
				if (state.enabled)
				{
					state.time += Time.deltaTime;
					if (state.time >= state.length)
					{
						state.enabled = false;
						state.time = 0;
					}
				}
			}
		}
	}
}
