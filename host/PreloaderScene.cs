// The first scene, built in code as its scene file would load: a SceneContext and the UI root holding the Splash.
using FarmFrenzy.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.Host
{
    public static class PreloaderScene
    {
        public static void Build()
        {
            Host.Build.Go("SceneContext").Add<SceneContext>();

            var canvas = Host.Build.Ui("Canvas", null);
            canvas.Add<CanvasScaler>();
            var splash = Host.Build.Ui("Splash", canvas.transform);
            foreach (var rect in new[] { canvas.transform, splash.transform })
                ((RectTransform)rect).sizeDelta = new Vector2(Screen.width, Screen.height);

            var logo = Host.Build.Ui("Logo", splash.transform);
            var image = logo.Add<Image>();
            var element = logo.Add<GameUiElement>()
                .Set("_animationTime", 0.5f)
                .Set("_animationType", GameUiElementAnimation.Color);
            logo.SetActive(false);
            Host.Build.Wire(splash.Add<Splash>().Set("_logo", image).Set("_logoElement", element));
        }
    }
}
