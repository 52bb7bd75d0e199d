/*
 * Loads the asset named "Main Config" from Resources on the first access to Instance and caches
 * it. The asset stores building upgrade prices and meta building spawn settings.
 */
using FarmFrenzy.MetaMap.Config;
using UnityEngine;

namespace FarmFrenzy.Configs
{
    [CreateAssetMenu(menuName = "Farm Frenzy/Configs/Project config")]
    public class ProjectConfig : ScriptableObject
    {
        private static ProjectConfig _instance;

        public static ProjectConfig Instance
        {
            get
            {
                // A failed load leaves the cache null, so the next access tries to load again.
                if (_instance == null)
                {
                    _instance = Resources.Load<ProjectConfig>("Main Config");
                }

                return _instance;
            }
        }

        [SerializeField] private BuildingUpgradesPriceConfig _buildingUpgradesPrice;

        [SerializeField]
        private MetaBuildingsSpawnConfig _metaBuildingsSpawnConfig;
    }
}
