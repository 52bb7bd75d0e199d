/*
 * Sets up the purple-stars tutorial step. Start caches the MetaMapController, then removes the
 * component if stage 0 is complete. Otherwise Start finds a MetaBuildingBuildWindow, the active
 * profile and a query over entities with BuildingClickData.
 */
using System.Linq;
using FarmFrenzy.Configs;
using FarmFrenzy.MetaMap;
using FarmFrenzy.MetaMap.MetaMap;
using FarmFrenzy.MetaMap.MetaMap.MetaBuildings;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.UI;

namespace FarmFrenzy.Tutorial
{
    public class TutorialPurpleStars : TutorialStep
    {
        private MetaMapController _metaMapController;
        private EntityManager _entityManager;
        private EntityQuery _buildingsQuery;
        private Core.Profiles.Profile _activeProfile;

        private MetaBuildingBuildWindow _buildWindow;

        protected override TutorialSteps CurrentStep => TutorialSteps.PurpleStars;

        private void Start()
        {
            // The controller is looked up before the completion check, so it is fetched even when
            // the component is about to be destroyed.
            _metaMapController = FindObjectOfType<MetaMapController>();
            
            if (IsStepComplete(0))
            {
                Destroy(this);
                return;
            }

            // FindObjectsOfTypeAll also returns inactive objects and loaded assets; requiring a
            // parent skips root objects such as prefab assets, and First throws if no window has a
            // parent.
            _buildWindow = Resources.FindObjectsOfTypeAll<MetaBuildingBuildWindow>().First(w => w.transform.parent != null);
            _activeProfile = ProfileProvider.ActiveProfile;
            _entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
            // Leaves out building entities that carry MetaBuildingAppearData or
            // MetaBuildingDisappearData.
            _buildingsQuery = _entityManager.CreateEntityQuery(
                ComponentType.ReadOnly<Transform>(),
                ComponentType.ReadOnly<BuildingClickData>(),
                ComponentType.Exclude<MetaBuildingAppearData>(),
                ComponentType.Exclude<MetaBuildingDisappearData>()
            );
        }

        private void Update()
        {
        }
    }
}
