/*
 * On frames when mouse button 0 is not held, turns each pressed entity's press into a release. The
 * pointer-down component is always removed. A pointer-up component carrying the last hover hit is
 * added only if the entity is still hovered and, during a tutorial, is the tutorial's entity. A
 * press therefore counts as a click only if it is released over the same entity. The cleanup
 * system removes the pointer-up component later in the frame.
 */
using FarmFrenzy.Tutorial;
using Unity.Entities;

namespace FarmFrenzy.Common.Input
{
	[UpdateInGroup(typeof(BeginInputSystemGroup))]
    public class PointerUpSystem : ComponentSystem
    {
        private EntityQuery _query;
        private TutorialWindow _tutorialWindow;
        
        protected override void OnCreate()
        {
            base.OnCreate();
            
            // Entities that already hold a pointer-up component are skipped, so a release is not
            // reported twice before cleanup removes it.
            _query = GetEntityQuery(
                ComponentType.ReadOnly<PointerDownData>(),
                ComponentType.Exclude<PointerUpData>()
            );
        }

        protected override void OnUpdate()
        {
            if (_tutorialWindow == null)
            {
                _tutorialWindow = UnityEngine.Object.FindObjectOfType<TutorialWindow>();
            }
            
            if (FarmFrenzy.UI.BlackRect.IgnoreRenderer)
                return;
            // While the button is held, pressed entities are left alone; they are handled on the
            // first frame the button is up.
            if (UnityEngine.Input.GetMouseButton(0))
                return;
            
            Entities.With(_query).ForEach(entity =>
                {
                    // Queued before the checks below, so the press is cleared even when no release
                    // is reported, for example when the pointer moved off before letting go.
                    PostUpdateCommands.RemoveComponent<PointerDownData>(entity);
					
                    if (!EntityManager.HasComponent<PointerOverData>(entity))
                    {
                        return;
                    }
					
                    if (_tutorialWindow?.CurrentTutorial != null && _tutorialWindow.CurrentTutorial.TutorialEntity != entity)
                    {
                        return;
                    }
					
                    // Reads the hit that the pointer-over system last committed. On an entity's
                    // first hovered frame this is still the default value.
                    var pointerOverData = EntityManager.GetComponentData<PointerOverData>(entity);
                    
                    PostUpdateCommands.AddComponent(entity, new PointerUpData
                    {
                        Hit = pointerOverData.Hit
                    });
                }
            );
        }
    }
}
