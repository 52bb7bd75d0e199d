/*
 * Prepares a tutorial step that reports itself as TutorialSteps.Meta6. Start removes the component
 * when stage 0 already counts as complete. Otherwise Start caches the MetaMapController, the
 * active profile, the default world's EntityManager and a query over building entities.
 */
using FarmFrenzy.Configs;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.MetaMap;
using FarmFrenzy.MetaMap.MetaMap;
using FarmFrenzy.MetaMap.MetaMap.MetaBuildings;
using Unity.Entities;
using Unity.Transforms;
using UnityEngine;
using Zenject;
using Entity = Unity.Entities.Entity;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Tutorial
{
    public class TutorialMeta5 : TutorialStep
    {
        [Inject] private MetaConfig _metaConfig;
        
        private MetaMapController _metaMapController;
        private Profile _activeProfile;
        private EntityManager _entityManager;
        private EntityQuery _buildingsQuery;
        
        protected override TutorialSteps CurrentStep => TutorialSteps.Meta6;

        private void Start()
        {
            if (IsStepComplete(0))
            {
                Destroy(this);
                return;
            }
            
            _metaMapController = FindObjectOfType<MetaMapController>();
            _activeProfile = ProfileProvider.ActiveProfile;
            _entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
            // Matches entities carrying both Transform and BuildingClickData with no exclusion
            // filters, unlike the purple-stars query, which also drops entities that have appear
            // or disappear data.
            _buildingsQuery = _entityManager.CreateEntityQuery(
                ComponentType.ReadOnly<Transform>(),
                ComponentType.ReadOnly<BuildingClickData>()
            );
        }

        private void Update()
        {
        }
    }
}
