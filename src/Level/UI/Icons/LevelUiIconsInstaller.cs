/*
 * Zenject installer asset that binds the four inspector-filled icon groups into the container.
 * Consumers can then inject GoalsIcons, DeliveryIcons, BuyBuildingIcons or HelpIcons by type.
 * CreateAssetMenu lets the asset be created from the editor's Create menu.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Buildings;
using GameOn.EnumedArray;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Level.UI.Icons
{
    [CreateAssetMenu(fileName = "LevelUiIconsInstaller", menuName = "Installers/LevelUiIconsInstaller")]
    public class LevelUiIconsInstaller : ScriptableObjectInstaller<LevelUiIconsInstaller>
    {
        [SerializeField]
        private GoalsIcons _goalsIcons;
        [SerializeField]
        private BuyBuildingIcons _buyBuildingIcons;
        [SerializeField]
        private DeliveryIcons _deliveryIcons;
        [SerializeField]
        private HelpIcons _helpIcons;

        /// <summary>
        /// Each group is bound as a single instance of its own type, so every injection site
        /// receives the same configured object.
        /// </summary>
        public override void InstallBindings()
        {
            Container.BindInstance(_goalsIcons);
            Container.BindInstance(_deliveryIcons);
            Container.BindInstance(_buyBuildingIcons);
            Container.BindInstance(_helpIcons);
        }
    }
}
