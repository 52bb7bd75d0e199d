/*
 * Fades renderers in and out of a highlight as the pointer enters and leaves them. The Start and
 * Stop systems swap marker components when the pointer changes. The In system raises the shared
 * value until it reaches 1 and then marks the entity as highlighted, and the Out system lowers it
 * until 0. Commands play back after each system, and the UpdateAfter attributes let the fade
 * systems see the markers set in the same frame.
 */
using FarmFrenzy.Common.Input;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.LevelUI.RendererHighlight
{
    [UpdateInGroup(typeof(UISystemGroup))]
    public class StartHighlightSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities
                .WithAllReadOnly<
                    RendererHighlightProxy,
                    PointerOverData>()
                .WithNone<RendererHighlightInData>()
                .ForEach(entity =>
                {
                    // If the pointer returns mid fade-out, the Out marker is removed and the
                    // fade-in resumes from the current value, not from zero.
                    PostUpdateCommands.AddComponent<RendererHighlightInData>(entity);

                    if (EntityManager.HasComponent<RendererHighlightOutData>(entity))
                    {
                        PostUpdateCommands.RemoveComponent<RendererHighlightOutData>(entity);
                    }
                });
        }
    }

    [UpdateInGroup(typeof(UISystemGroup))]
    public class StopHighlightSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities
                .WithAllReadOnly<
                    RendererHighlightProxy,
                    RendererHighlightInData>()
                .WithNone<PointerOverData>()
                .ForEach(entity =>
                {
                    PostUpdateCommands.AddComponent<RendererHighlightOutData>(entity);
                    PostUpdateCommands.RemoveComponent<RendererHighlightInData>(entity);

                    // Removing the Highlighted marker lets a later fade-in run again after this
                    // fade-out.
                    if (EntityManager.HasComponent<RendererHighlightedData>(entity))
                    {
                        PostUpdateCommands.RemoveComponent<RendererHighlightedData>(entity);
                    }
                });
        }
    }

    [UpdateInGroup(typeof(UISystemGroup))]
    [UpdateAfter(typeof(StartHighlightSystem))]
    public class RendererHighlightInSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            // Unscaled time keeps the fade running even when the time scale is zero.
            var deltaTime = UnityEngine.Time.unscaledDeltaTime;

            Entities
                .WithAll<
                    RendererHighlightInData>()
                .WithNone<
                    RendererHighlightedData>()
                .ForEach((Entity entity, RendererHighlightProxy rendererHighlightProxy, ref RendererHighlightValueData rendererHighlightValueData) =>
                {
                    // At 3 per second a full fade takes about a third of a second. The value can
                    // pass 1 by one step, so 0.98 plus 0.05 gives 1.03, which Color.Lerp clamps to
                    // white.
                    rendererHighlightValueData.CurrentValue += deltaTime * 3f;
                    rendererHighlightProxy.SetHighlight(rendererHighlightValueData.CurrentValue);

                    if (rendererHighlightValueData.CurrentValue >= 1f)
                    {
                        PostUpdateCommands.AddComponent<RendererHighlightedData>(entity);
                    }
                });
        }
    }

    [UpdateAfter(typeof(StopHighlightSystem))]
    [UpdateInGroup(typeof(UISystemGroup))]
    public class RendererHighlightOutSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            var deltaTime = UnityEngine.Time.unscaledDeltaTime;

            Entities
                .WithAll<
                    RendererHighlightOutData>()
                .ForEach((Entity entity, RendererHighlightProxy rendererHighlightProxy, ref RendererHighlightValueData rendererHighlightValueData) =>
                {
                    rendererHighlightValueData.CurrentValue -= deltaTime * 3f;
                    rendererHighlightProxy.SetHighlight(rendererHighlightValueData.CurrentValue);

                    // In the same way the value may end slightly below 0; Lerp clamps it to the
                    // original colour, and a later fade-in starts from there.
                    if (rendererHighlightValueData.CurrentValue <= 0f)
                    {
                        PostUpdateCommands.RemoveComponent<RendererHighlightOutData>(entity);
                    }
                });
        }
    }
}
