using FarmFrenzy.Core.Profiles;
using FarmFrenzy.MetaMap;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Tests
{
    public class ProfilesInstallerTests
    {
        [Fact]
        public void InjectedPlayerNameGreetsTheCreatedProfileOnStart()
        {
            using var env = new ProfilesEnv();
            env.Container.Resolve<ProfileProvider>().CreateProfile("Ann");

            var go = new GameObject("PlayerName", typeof(RectTransform));
            var label = go.AddComponent<TextMeshProUGUI>();
            go.AddComponent<PlayerName>().Set("_label", label);
            env.Container.InjectGameObject(go);
            PlayerLoop.RunFrame(0.02f);

            Assert.Equal("Hello Ann!", label.text);
            Object.Destroy(go);
        }
    }
}
