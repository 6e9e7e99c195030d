// Stand-in for the Spine runtime (spine-csharp 2.x, outside library, not rebuilt): skeleton colour and time, and an animation state whose animations end after a fixed time.
using System.Collections.Generic;

namespace Spine
{
	public class Animation
	{
		readonly string mName;

		internal Animation(string name) { mName = name; }

		public string name { get { return mName; } }
	}

	public class TrackEntry
	{
		public Animation animation;
		internal bool loop, ended;
		internal float time, delay;
		internal TrackEntry next;
	}

	public class Skeleton
	{
		public float r { get; set; } = 1f;
		public float g { get; set; } = 1f;
		public float b { get; set; } = 1f;
		public float a { get; set; } = 1f;
		public float Time { get; set; }
	}

	public class AtlasPage
	{
	}

	public class Event
	{
	}

	// With no animation data every animation lasts Duration seconds of (scaled) game time. End is raised when
	// an animation reaches its end (each loop for a looping one) or gives way to the next queued one, while it
	// is still the track's current entry.
	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);

		const float Duration = 1f;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public event StartEndDelegate End;
		public float TimeScale { get; set; } = 1f;

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = new TrackEntry { animation = new Animation(animationName), loop = loop };
			while (tracks.Count <= trackIndex) tracks.Add(null);
			tracks[trackIndex] = entry;
			return entry;
		}

		// A delay of zero or less counts from the end of the previous entry.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null) return SetAnimation(trackIndex, animationName, loop);
			while (last.next != null) last = last.next;
			last.next = new TrackEntry { animation = new Animation(animationName), loop = loop, delay = delay };
			return last.next;
		}

		internal void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry e = tracks[i];
				if (e == null) continue;
				e.time += delta;
				if (e.next != null)
				{
					float start = e.next.delay > 0f ? e.next.delay : Duration + e.next.delay;
					if (e.time < start) continue;
					if (!e.ended && End != null) End(this, i);
					if (tracks[i] == e) tracks[i] = e.next;
				}
				else if (!e.ended && e.time >= Duration)
				{
					if (e.loop) e.time -= Duration;
					else e.ended = true;
					if (End != null) End(this, i);
				}
			}
		}
	}
}

// spine-unity 2.x keeps its components in the global namespace; two game files also import this namespace.
namespace Spine.Unity
{
}
