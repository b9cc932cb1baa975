// Stand-in for the Spine runtime (Spine, Spine.Unity): no skeleton is drawn; the animation state keeps
// the current animation's name and the queue behind it.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class AnimationState
	{
		// How long any animation plays before the next queued one takes over.
		const float Length = 1;
		public string Current;
		float elapsed;
		readonly Queue<string> queue = new Queue<string>();

		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
			queue.Clear();
			Current = animationName;
			elapsed = 0;
		}

		public void AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			queue.Enqueue(animationName);
		}

		public void Update(float delta)
		{
			if ((elapsed += delta) >= Length && queue.Count > 0)
			{
				Current = queue.Dequeue();
				elapsed = 0;
			}
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public Spine.AnimationState AnimationState = new Spine.AnimationState();

		void Update()
		{
			AnimationState.Update(Time.deltaTime);
		}
	}
}
