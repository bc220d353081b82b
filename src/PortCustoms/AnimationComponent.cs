/*
 * A port object (gate, barrier) that a UniversalTrigger drives: AnimationStart moves or rotates it
 * along one of its local axes by amount (units or degrees) over duration seconds, AnimationBack
 * takes it back to where it started. A message that comes mid-way turns it round from where it is.
 */
using UnityEngine;

namespace PortCustoms
{
	public class AnimationComponent : MonoBehaviour
	{
		public PortAnimationTransformType transformType;
		public PortAnimationAxis axis;
		public float amount = 90f;
		public float duration = 1f;

		private Vector3 startPosition;
		private Quaternion startRotation;
		private float progress;
		private float targetProgress;

		#region Unity methods
		void Awake()
		{
			startPosition = transform.localPosition;
			startRotation = transform.localRotation;
		}

		void Update()
		{
			if (progress == targetProgress)
			{
				return;
			}

			progress = Mathf.MoveTowards(progress, targetProgress, Time.deltaTime / duration);

			Vector3 direction = axis == PortAnimationAxis.X ? Vector3.right : axis == PortAnimationAxis.Y ? Vector3.up : Vector3.forward;
			if (transformType == PortAnimationTransformType.Position)
			{
				transform.localPosition = startPosition + direction * (amount * progress);
			}
			else
			{
				transform.localRotation = startRotation * Quaternion.AngleAxis(amount * progress, direction);
			}
		}
		#endregion

		void AnimationStart()
		{
			targetProgress = 1f;
		}

		void AnimationBack()
		{
			targetProgress = 0f;
		}
	}
}
