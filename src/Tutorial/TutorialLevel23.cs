/*
 * Shows two text-only messages at the start of level 23, with no arrow and no target entity. It
 * waits until the level has started, passes both descriptions with Delay 0.5, and then completes
 * step 0.
 */
using FarmFrenzy.Level;
using Unity.Entities;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Tutorial
{
    public class TutorialLevel23 : TutorialStep
    {
        [Inject]
        private LevelState _levelState;

        protected override TutorialSteps CurrentStep => TutorialSteps.Level23;

        private void Start()
        {
            // Only a selected level index of 22 keeps this component; any other value destroys it.
            if (ProfileProvider.ActiveProfile.ProfileLevels.SelectedLevel != 22)
            {
                Destroy(this);
                return;
            }
        }

        private void Update()
        {
            if (!_levelState.Started) return;

            if (!IsStepComplete(0)) ShowDialog();
        }
        
        private void ShowDialog()
        {
            if (IsStepComplete(0)) return;
            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "dialog_level23_1",
                ArrowType = ArrowType.None,
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = Vector3.zero,
                Delay = .5f
            });
            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level23_1",
                ArrowType = ArrowType.None,
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = Vector3.zero,
                Delay = .5f
            });
            // Step 0 is completed in the same call that shows both messages, so the guard stops
            // them from reappearing on later frames.
            CompleteStep(0);
        }
    }
}
