/*
 * Animator parameter system that writes SetAnimatorHealthParameterData.Value into the Animator
 * float parameter "Health".
 */
using FarmFrenzy.Common.Animation;
using UnityEngine;

namespace FarmFrenzy.Level
{
    public class SetAnimatorHealthParameterSystem : SetAnimatorParameterSystem<SetAnimatorHealthParameterData>
    {
        /// <summary>
        /// Hash computed once so each update avoids hashing the parameter name again.
        /// </summary>
        private static readonly int HealthParameterHash = Animator.StringToHash("Health");
        
        protected override void SetParameter(Animator animator, SetAnimatorHealthParameterData setAnimatorParameterData)
        {
            animator.SetFloat(HealthParameterHash, setAnimatorParameterData.Value);
        }
    }
}
