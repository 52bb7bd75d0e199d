/*
 * Animator parameter system that writes SetAnimatorStateParameterData.Value into the Animator
 * integer parameter "State".
 */
using FarmFrenzy.Common.Animation;
using UnityEngine;

namespace FarmFrenzy.Level
{
    public class SetAnimatorStateParameterSystem : SetAnimatorParameterSystem<SetAnimatorStateParameterData>
    {
        /// <summary>
        /// Cached hash; the parameter is set as an integer, unlike the float parameters.
        /// </summary>
        private static readonly int State = Animator.StringToHash("State");

        protected override void SetParameter(Animator animator, SetAnimatorStateParameterData setAnimatorParameterData)
        {
            animator.SetInteger(State, setAnimatorParameterData.Value);
        }
    }
}
