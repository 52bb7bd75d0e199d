/*
 * Adds a pointer-down component to each entity that is hovered and not yet pressed. This only
 * happens while mouse button 0 is held and BlackRect.IgnoreRenderer is false.
 */
using FarmFrenzy.Tutorial;
using FarmFrenzy.UI;
using Unity.Entities;

namespace FarmFrenzy.Common.Input
{
	[UpdateInGroup(typeof(BeginInputSystemGroup))]
    public class PointerDownSystem : ComponentSystem
    {
        private EntityQuery _query;
        
        protected override void OnCreate()
        {
            base.OnCreate();
            
            // Excluding entities that are already pressed makes the add happen once per press
            // instead of on every held frame.
            _query = GetEntityQuery(
                ComponentType.ReadOnly<PointerOverData>(),
                ComponentType.Exclude<PointerDownData>()
            );
        }

        protected override void OnUpdate()
        {
            if (BlackRect.IgnoreRenderer)
                return;
            // GetMouseButton reports the held state, so an entity that becomes hovered while the
            // button is already down is also marked as pressed.
            if (!UnityEngine.Input.GetMouseButton(0))
                return;
            
            Entities.With(_query).ForEach(entity =>
                {
                    PostUpdateCommands.AddComponent<PointerDownData>(entity);
                }
            );
        }
    }
}
