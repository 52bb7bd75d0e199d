/*
 * Shrinks UI elements carrying AnimatedHideData from full size to zero over AppearTime, using the
 * configured easing, then removes that component.
 */
using FarmFrenzy.Common;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;

namespace FarmFrenzy.LevelUI.Animation
{
	[UpdateInGroup(typeof(UISystemGroup))]
	public class AnimatedHideSystem : ComponentSystem
	{
		protected override void OnUpdate()
		{
			var deltaTime = Time.DeltaTime;
			
			Entities.ForEach(
				(
					Entity entity,
					RectTransform transform,
					ref AnimatedSettingsData animatedSettingsData,
					ref AnimatedHideData animatedHideData) =>
				{
					animatedHideData.CurrentTime = math.min(animatedHideData.CurrentTime + deltaTime, animatedSettingsData.AppearTime);
					var easingFunction = EasingFunction.GetEasingFunction(animatedSettingsData.AppearEasing);
					var scale = easingFunction(0f, 1, animatedHideData.CurrentTime / animatedSettingsData.AppearTime);
					// Scale is one minus the eased progress, so an easing value of 0.25 gives
					// scale 0.75.
					transform.localScale = Vector3.one * (1f - scale);
					if (animatedHideData.CurrentTime >= animatedSettingsData.AppearTime)
					{
						// Removal goes through PostUpdateCommands because structural changes are
						// not allowed inside ForEach.
						PostUpdateCommands.RemoveComponent<AnimatedHideData>(entity);
					}
				}
			);
		}
	}
}
