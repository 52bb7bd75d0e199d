/*
 * Animator parameter system that writes SetAnimatorSpeedParameterData.Value into the Animator
 * float parameter "Speed".
 */
using FarmFrenzy.Common.Animation;
using UnityEngine;

namespace FarmFrenzy.Level
{
    public class SetAnimatorSpeedParameterSystem : SetAnimatorParameterSystem<SetAnimatorSpeedParameterData>
    {
        /// <summary>
        /// Hash computed once so each update avoids hashing the parameter name again.
        /// </summary>
        private static readonly int SpeedParameterHash = Animator.StringToHash("Speed");
        
        protected override void SetParameter(Animator animator, SetAnimatorSpeedParameterData setAnimatorParameterData)
        {
            animator.SetFloat(SpeedParameterHash, setAnimatorParameterData.Value);
        }
    }
}
