/*
 * Shows one meta-map dialog after level result index 35 reaches Complete. Start removes the
 * component if step 0 is done and otherwise caches the map controller and active profile. Every
 * frame, Update checks the bottom screen, the result and step 0 in turn, then shows the dialog
 * once and completes step 0.
 */
using FarmFrenzy.Configs;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.MetaMap;
using FarmFrenzy.MetaMap.MetaMap.MetaBuildings;
using Unity.Entities;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.Tutorial
{
    public class TutorialMeta36 : TutorialStep
    {
        [Inject] private MetaConfig _metaConfig;

        private MetaMapController _metaMapController;

        private Profile _activeProfile;

        protected override TutorialSteps CurrentStep => TutorialSteps.Meta36;


        private void Start()
        {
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
            if (_metaMapController.MetaScreenBottom.Shown == false)
                return;

            // A result comparing below Complete keeps waiting, and it is re-read through the
            // cached profile each frame.
            if (_activeProfile.ProfileLevels.LevelResults[35] < LevelResult.Complete)
                return;

            if (IsStepComplete(0))
                return;


            TutorialWindow.Instance.Show(new TutorialDescription()
            {
                Text = "dialog_meta36_1",
                ArrowType = ArrowType.None,
                Offset = UnityEngine.Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = UnityEngine.Vector3.zero,
                Delay = 0.5f,
            });

            CompleteStep(0);
        }
    }
}
