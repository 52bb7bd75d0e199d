/*
 * Shows one arrowless meta dialog, with no button or entity target, after LevelResults index 47
 * reaches TwoStars or better and the bottom meta screen is shown. Its only stage is 0. Start
 * destroys the component when that stage is complete, and otherwise caches the controller and
 * active profile for the Update checks.
 */
using FarmFrenzy.Configs;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.MetaMap;
using FarmFrenzy.MetaMap.MetaMap;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Entity = Unity.Entities.Entity;

namespace FarmFrenzy.Tutorial
{
    public class TutorialMeta48 : TutorialStep
    {
        [Inject] private MetaConfig _metaConfig;
        
        private MetaMapController _metaMapController;

        private Profile _activeProfile;
        
        protected override TutorialSteps CurrentStep => TutorialSteps.Meta48;

        private void Start()
        {
            // With stage 0 already done there is nothing left to show, so the component is removed
            // before any lookups.
            if (IsStepComplete(0))
            {
                Destroy(this);
                return;
            }
            
            _metaMapController = FindObjectOfType<MetaMapController>();
            _activeProfile = ProfileProvider.ActiveProfile;
        }

        private void Update()
        {
            if (!_metaMapController.MetaScreenBottom.Shown)
            {
                return;
            }
            
            // Compares by LevelResult ordering, so any lower result keeps the dialog waiting.
            if (_activeProfile.ProfileLevels.LevelResults[47] < LevelResult.TwoStars)
            {
                return;
            }
            
            // Needed because the component stays alive after CompleteStep(0); without this check
            // the dialog would be shown again on each later frame.
            if (IsStepComplete(0))
            {
                return;
            }
            
            var description = new TutorialDescription
            {
                Text = "dialog_meta48_1",
                ArrowType = ArrowType.None,
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = Vector3.zero,
                Delay = 0.5f
            };
            
            TutorialWindow.Instance.Show(description);
            CompleteStep(0);
        }
    }
}
