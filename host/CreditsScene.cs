// The credits scene, built in code as its scene file would load: the credits text and the way back to the meta map.
using FarmFrenzy.MetaMap;
using FarmFrenzy.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.Host
{
    public static class CreditsScene
    {
        public static void Build()
        {
            Host.Build.Go("SceneContext").Add<SceneContext>();
            var camera = Host.Build.Go("Main Camera");
            camera.tag = "MainCamera";
            camera.Add<Camera>();
            var canvas = Host.Build.Ui("Canvas", null);
            canvas.Add<CanvasScaler>();
            Host.Build.Text("CreditsText", canvas.transform).text = "Farm Frenzy";
            var credits = Host.Build.Ui("Credits", canvas.transform).Add<Credits>();
            Host.Build.Button("Exit", credits.transform, credits.Exit).gameObject.Add<EscapeButton>();
        }
    }
}
