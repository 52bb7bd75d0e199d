/*
 * Sets up a meta-map tutorial step. Start finds the map controller before the step check and
 * removes the component if step 0 is complete. Otherwise it caches a parented build window, the
 * active profile and a query over clickable buildings that have neither appear nor disappear data.
 * Update shows no prompt and completes no step. Its only branch returns early while step 0 is open
 * and the bottom screen is hidden.
 */
using System.Linq;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.MetaMap;
using FarmFrenzy.MetaMap.MetaMap.MetaBuildings;
using Unity.Entities;

namespace FarmFrenzy.Tutorial
{
    public class TutorialMeta2 : TutorialStep
    {
        private MetaMapController _metaMapController;


        private EntityManager _entityManager;
        private EntityQuery _buildingsQuery;

        private Profile _activeProfile;

        private MetaMap.MetaMap.MetaBuildingBuildWindow _buildWindow;

        protected override TutorialSteps CurrentStep => TutorialSteps.Meta2;


        private void Start()
        {
            _metaMapController = FindObjectOfType<MetaMapController>();

            if (IsStepComplete(0) == true)
            {
                Destroy(this);
                return;
            }

            // The parent filter discards results of FindObjectsOfTypeAll that sit at a hierarchy
            // root. First throws when none is left.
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
            if (IsStepComplete(0) == false)
            {
                if (_metaMapController.MetaScreenBottom.Shown == false)
                    return;
            }
        }
    }
}
