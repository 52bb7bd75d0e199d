/*
 * Installer asset that binds the serialized LevelsList as an instance and also exposes it as a
 * property for code that holds the asset directly.
 */
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Core
{

    [CreateAssetMenu(fileName = "LevelsInstaller", menuName = "Installers/LevelsInstaller")]
    public class LevelsInstaller : ScriptableObjectInstaller<LevelsInstaller>
    {
        [SerializeField] private LevelsList _levelsList;
        public LevelsList LevelsList => _levelsList;

        public override void InstallBindings()
        {
            Container.BindInstance(_levelsList);
        }
    }
}
