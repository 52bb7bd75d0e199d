/*
 * Base class for systems that apply a request component of type T to an entity's Animator and then
 * remove the request. Each request is therefore applied exactly once, and adding the component
 * again applies it again.
 */
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Common.Animation
{
	[UpdateInGroup(typeof(AnimationSystemGroup))]
    public abstract class SetAnimatorParameterSystem<T> : ComponentSystem where T : struct, IComponentData
    {
        /// <summary>
        /// Subclasses read the data and decide which Animator parameter to set.
        /// </summary>
        protected abstract void SetParameter(Animator animator, T setAnimatorParameterData);
        
        protected override void OnUpdate()
        {
            Entities.ForEach((Entity entity, Animator animator, ref T setAnimatorParameterData) =>
                {
                    SetParameter(animator, setAnimatorParameterData);
                    // Removal is deferred until after the loop, because structural changes cannot
                    // happen during iteration.
                    PostUpdateCommands.RemoveComponent<T>(entity);
                }
            );
        }
    }
}
