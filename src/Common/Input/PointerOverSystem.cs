/*
 * Each frame, casts a ray from the main camera through the mouse position. The entity whose proxy
 * collider was hit gets a pointer-over component carrying the hit, and every other entity loses
 * that component. While a tutorial is active, only the tutorial's entity can gain or update hover.
 * All changes go through the post-update command buffer, so a newly hovered entity receives its
 * hit data one frame after the component is added.
 */
using FarmFrenzy.Tutorial;
using FarmFrenzy.UI;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Common.Input
{
	[UpdateInGroup(typeof(BeginInputSystemGroup))]
    public class PointerOverSystem : ComponentSystem
    {
        private TutorialWindow _tutorialWindow;
        
        protected override void OnUpdate()
        {
            // FindObjectOfType is retried every frame until a tutorial window exists, and the
            // result is cached after that.
            if (_tutorialWindow == null)
            {
                _tutorialWindow = Object.FindObjectOfType<TutorialWindow>();
            }

            if (BlackRect.IgnoreRenderer)
                return;
            
            var mainCamera = Camera.main;
            if (mainCamera == null)
                return;

            var mousePosition = UnityEngine.Input.mousePosition;
            // The result is not checked. On a miss, hit keeps a null collider, so every entity
            // whose proxy has a collider loses its hover below.
            Physics.Raycast(mainCamera.ScreenPointToRay(mousePosition), out var hit);

            Entities.ForEach((Entity entity, PointerColliderProxy pointerColliderProxy) =>
                {
                    // An entity that is no longer under the pointer loses its hover component. One
                    // that never had it falls through to the next check, which also fails.
                    if (pointerColliderProxy.Collider != hit.collider)
                    {
                        if (EntityManager.HasComponent<PointerOverData>(entity))
                        {
                            PostUpdateCommands.RemoveComponent<PointerOverData>(entity);
                            return;
                        }
                    }
					
                    if (hit.collider != null && pointerColliderProxy.Collider == hit.collider)
                    {
                        // During a tutorial, hits on any entity other than the tutorial's target
                        // are ignored, so that entity neither gains hover nor has its hit
                        // refreshed.
                        if (_tutorialWindow?.CurrentTutorial != null && _tutorialWindow.CurrentTutorial.TutorialEntity != entity)
                        {
                            return;
                        }
                        
                        // HasComponent sees the state from before this frame's deferred commands.
                        // On the first hovered frame the component is added with default data, and
                        // later frames write the hit through SetComponent.
                        if (!EntityManager.HasComponent<PointerOverData>(entity))
                        {
                            PostUpdateCommands.AddComponent<PointerOverData>(entity);
                            return;
                        }

                        PostUpdateCommands.SetComponent(entity, new PointerOverData
                        {
                            Hit = hit
                        });
                    }
                }
            );
        }
    }
}
