/*
 * Writes the DestroyCage animator float from SetAnimatorDestroyCageParameterData through the
 * generic animator parameter system.
 */
using FarmFrenzy.Common.Animation;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    public class SetAnimatorDestroyCageParameterSystem : SetAnimatorParameterSystem<SetAnimatorDestroyCageParameterData>
    {
        /// <summary>
        /// Hashed once and shared by all instances; despite its name State, the field holds the
        /// DestroyCage parameter hash.
        /// </summary>
        private static readonly int State = Animator.StringToHash("DestroyCage");
        
        protected override void SetParameter(Animator animator, SetAnimatorDestroyCageParameterData setAnimatorParameterData)
        {
            animator.SetFloat(State, setAnimatorParameterData.Value);
        }
    }
}
