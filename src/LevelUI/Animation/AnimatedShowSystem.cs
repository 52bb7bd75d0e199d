/*
 * Grows UI elements carrying AnimatedShowData from zero to full size over AppearTime with the
 * configured easing, and removes that component when done.
 */
using FarmFrenzy.Common;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;

namespace FarmFrenzy.LevelUI.Animation
{
	[UpdateInGroup(typeof(UISystemGroup))]
	public class AnimatedShowSystem : ComponentSystem
	{
		protected override void OnUpdate()
		{
			var deltaTime = Time.DeltaTime;
			
			// Elements that also carry AnimatedHideData are skipped, so a running hide takes over
			// from a show.
			Entities
				.WithNone<AnimatedHideData>()
				.ForEach(
					(
						Entity entity,
						RectTransform transform,
						ref AnimatedSettingsData animatedSettingsData,
						ref AnimatedShowData animatedShowData) =>
					{
						// Time is clamped to AppearTime so that the last frame lands exactly on
						// the easing's end value.
						animatedShowData.CurrentTime = math.min(animatedShowData.CurrentTime + deltaTime, animatedSettingsData.AppearTime);
						var easingFunction = EasingFunction.GetEasingFunction(animatedSettingsData.AppearEasing);
						transform.localScale = Vector3.one * easingFunction(0f, 1, animatedShowData.CurrentTime / animatedSettingsData.AppearTime);
						if (animatedShowData.CurrentTime >= animatedSettingsData.AppearTime)
						{
							PostUpdateCommands.RemoveComponent<AnimatedShowData>(entity);
						}
					}
				);
		}
	}
}
