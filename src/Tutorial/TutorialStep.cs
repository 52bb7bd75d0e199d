/*
 * Base class for tutorial MonoBehaviours that records progress as a count of finished stages. For
 * meta steps the count is kept in the active profile's Tutorials; otherwise it lives in a field
 * that lasts only as long as the component.
 */
using FarmFrenzy.Core.Profiles;
using Zenject;

namespace FarmFrenzy.Tutorial
{
    public abstract class TutorialStep : UnityEngine.MonoBehaviour
    {
        [Inject] protected ProfileProvider ProfileProvider;
        
        private int _currentStep;
        protected abstract TutorialSteps CurrentStep { get; }

        private bool IsMeta
        {
            get
            {
                return CurrentStep is >= TutorialSteps.Meta110 and <= TutorialSteps.Meta18 or >= TutorialSteps.Meta24 and <= TutorialSteps.Meta32;
            }
        }

        protected bool IsStepComplete(int stepIndex)
        {
            if (IsMeta)
            {
                return ProfileProvider.ActiveProfile.Tutorials.GetStep(CurrentStep) > stepIndex;
            }
            
            return _currentStep > stepIndex;
        }

        protected void CompleteStep(int stepIndex)
        {
            if (IsMeta)
            {
                ProfileProvider.ActiveProfile.Tutorials.SetStep(CurrentStep, stepIndex + 1);
                return;
            }
            
            // Stores the index plus one and overwrites rather than raises: CompleteStep(2) stores
            // 3, so IsStepComplete(2) is true and IsStepComplete(3) is false.
            _currentStep = stepIndex + 1;
        }
    }
}
