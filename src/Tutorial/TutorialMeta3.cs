/*
 * Drives a meta-map tutorial with two step indices. Start removes the component only when steps 0
 * and 1 are both complete; otherwise it caches the controller, a parented build window, the
 * profile and a query over clickable buildings without appear or disappear data. Once the bottom
 * screen is shown and level result index 2 is not below Complete, Update calls ShowFinal.
 * ShowFinal shows a closing dialog, completes step 1 and destroys the component. ShowDuckhouse
 * holds the two-part prompt for step 0: first at a world entity, then at the build window's buy
 * button.
 */
using System.Linq;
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
    public class TutorialMeta3 : TutorialStep
    {
        [Inject] private MetaConfig _metaConfig;

        private MetaMapController _metaMapController;

        private EntityManager _entityManager;
        private EntityQuery _buildingsQuery;

        private Profile _activeProfile;

        private MetaMap.MetaMap.MetaBuildingBuildWindow _buildWindow;


        protected override TutorialSteps CurrentStep => TutorialSteps.Meta3;


        private void Start()
        {
            _metaMapController = FindObjectOfType<MetaMapController>();

            // Both flags must be set for early removal. If only one is set, the component stays
            // and its setup continues.
            if (IsStepComplete(0) && IsStepComplete(1))
            {
                Destroy(this);
                return;
            }

            _buildWindow = UnityEngine.Resources.FindObjectsOfTypeAll<MetaMap.MetaMap.MetaBuildingBuildWindow>().First(w => w.transform.parent != null);

            _activeProfile = ProfileProvider.ActiveProfile;

            _entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
            _buildingsQuery = _entityManager.CreateEntityQuery(
                ComponentType.ReadOnly<UnityEngine.Transform>(), 
                ComponentType.ReadOnly<BuildingClickData>(), 
                ComponentType.Exclude<MetaBuildingAppearData>(),
                ComponentType.Exclude<MetaBuildingDisappearData>());
        }

        private void Update()
        {
            if (_metaMapController.MetaScreenBottom.Shown == false)
                return;

            // No step flag is read here. The Destroy call at the end of ShowFinal is what keeps
            // the dialog from being shown on later frames.
            if (_activeProfile.ProfileLevels.LevelResults[2] < LevelResult.Complete)
                return;

            ShowFinal();
        }

        /// <summary>
        /// The caller supplies the entity and its world position. The first prompt points an upward
        /// arrow there, and the second prompt, with the same text, targets _buildWindow.BuyButton's
        /// image.
        /// </summary>
        private void ShowDuckhouse(Entity entity, UnityEngine.Vector3 position)
        {
            TutorialWindow.Instance.Show(new TutorialDescription()
            {
                Text = "tutorial_meta3_1",
                ArrowType = ArrowType.Up,
                Offset = UnityEngine.Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = entity,
                TutorialEntityPosition = position,
                Delay = 1.2f,
            });

            TutorialWindow.Instance.Show(new TutorialDescription()
            {
                Text = "tutorial_meta3_1",
                ArrowType = ArrowType.Up,
                Offset = UnityEngine.Vector3.zero,
                TutorialButtonImage = _buildWindow.BuyButton.image,
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = UnityEngine.Vector3.zero,
                Delay = 0.6f,
            });

            CompleteStep(0);
        }

        /// <summary>
        /// Shows the closing dialog without checking IsStepComplete(1), then marks step 1 and
        /// removes this component.
        /// </summary>
        private void ShowFinal()
        {
            TutorialWindow.Instance.Show(new TutorialDescription()
            {
                Text = "dialog_meta3_2",
                ArrowType = ArrowType.None,
                Offset = UnityEngine.Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = UnityEngine.Vector3.zero,
                Delay = 1.2f,
            });

            CompleteStep(1);

            Destroy(this);
        }
    }
}
