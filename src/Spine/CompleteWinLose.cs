/*
 * Returns a Spine skeleton to a looping idle after any other animation finishes.
 */
using Spine.Unity;
using UnityEngine;

namespace Spine
{
	public class CompleteWinLose : MonoBehaviour {

		public SkeletonAnimation skeleton;
		void Start () 
		{
			skeleton.state.Complete += AnimComplete;
		}

		void AnimComplete (Spine.TrackEntry entry)
		{
			// The name check ignores completion events from idle itself.
			if(skeleton.AnimationName != "idle")
			{
				skeleton.state.SetAnimation(0,"idle",true);
			}
		}
	}
}
