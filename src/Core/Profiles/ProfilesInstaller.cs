/*
 * Installer asset that binds the profile assets and the localized image list, then registers
 * ProfileProvider and LocalizationProvider as single NonLazy services, so both are built with the
 * container and ProfileProvider reads profiles from disk at that moment.
 */
using FarmFrenzy.Common;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Core.Profiles
{
    [CreateAssetMenu(fileName = "ProfilesInstaller", menuName = "Installers/ProfilesInstaller")]
    public class ProfilesInstaller : ScriptableObjectInstaller<ProfilesInstaller>
    {
        [SerializeField] private TestProfile _testProfile;
        [SerializeField] private StartProfile _startProfile;
        [SerializeField] private LocalizedImagesList _localizedImagesList;

        public override void InstallBindings()
        {
            Container.BindInstance(_testProfile);
            Container.BindInstance(_startProfile);
            Container.BindInstance(_localizedImagesList);
            // ProfileProvider also needs an AudioService, which must be bound in this container or
            // a parent.
            Container.Bind<ProfileProvider>().AsSingle().NonLazy();
            Container.Bind<LocalizationProvider>().AsSingle().NonLazy();
        }
    }
}
