/*
 * Registers the serialized achievement icon table for injection and binds one shared
 * AchievementsTracker, which NonLazy creates at install time instead of on first injection.
 */
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Core.Achievements
{
    [CreateAssetMenu(menuName = "Installers/AchievementsInstaller", fileName = "AchievementsInstaller")]
    public class AchievementsInstaller : ScriptableObjectInstaller<AchievementsInstaller>
    {
        [SerializeField]
        private AchievementsIcons _achievementsIcons;

        public override void InstallBindings()
        {
            Container.BindInstance(_achievementsIcons);
            Container.Bind<AchievementsTracker>().AsSingle().NonLazy();
        }
    }
}
