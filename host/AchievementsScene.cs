// The achievements scene, built in code as its scene file would load: a medal a achievement on the stand (clicked through
// the camera, as AchievementClickSystem reads them), one object a grade under each, and the screen with its details window.
using System;
using FarmFrenzy.Common.Input;
using FarmFrenzy.Core.Achievements;
using FarmFrenzy.MetaMap.Main;
using FarmFrenzy.UI;
using GameOn.EnumedArray;
using Unity.Entities;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.Host
{
    /// <summary>
    /// Creates the achievements scene's objects in one call: the scene context first, then the
    /// camera, the clickable medals and the UI that reads them.
    /// </summary>
    public static class AchievementsScene
    {
        public static void Build()
        {
            Host.Build.Go("SceneContext").Add<SceneContext>();
            // The camera sits 20 units back on z with the default rotation, so it looks along +z
            // at the medals laid out on the z = 0 plane; the MainCamera tag is what lets
            // Camera.main find it when a world click is sent through it.
            var camera = Host.Build.Go("Main Camera").At(new Vector3(0f, 0f, -20f));
            camera.tag = "MainCamera";
            camera.Add<Camera>();
            camera.Add<FarmFrenzy.CameraRatio>();

            var stand = Host.Build.Go("Achievements");
            var medals = Host.Build.New<EnumedArray<EnumedArray<GameObject, AchievementGrade>, Achievement>>();
            // The enum's length splits the medals into two rows, while each achievement's int
            // value picks its column and its row.
            var count = Enum.GetValues(typeof(Achievement)).Length;
            foreach (Achievement achievement in Enum.GetValues(typeof(Achievement)))
            {
                var i = (int)achievement;
                // Worked example with ten achievements: value 0 lands at x = (0 - 2) * 3 = -6, y =
                // 1.5; value 4 at x = 6 in the same row; value 5 wraps back to x = -6 and, not
                // being below 10 / 2, drops to y = -1.5.
                var medal = Host.Build.Go(achievement.ToString(), stand.transform).At(new Vector3((i % 5 - 2) * 3f, i < count / 2 ? 1.5f : -1.5f, 0f));
                // The box collider is what a camera ray hits; the proxy and the authoring data,
                // set before conversion, let that hit carry this medal's achievement type.
                medal.Add<BoxCollider>();
                medal.Add<PointerColliderProxy>();
                medal.Add<GeneratedAuthoringComponent<AchievementClickData>>().Value = new AchievementClickData { Type = achievement };
                // ConvertAndInjectGameObject keeps the medal GameObject beside its entity, so the
                // grade children made below stay in the scene.
                medal.Add<ConvertToEntity>().ConversionMode = ConvertToEntity.Mode.ConvertAndInjectGameObject;
                var grades = Host.Build.New<EnumedArray<GameObject, AchievementGrade>>();
                foreach (AchievementGrade grade in Enum.GetValues(typeof(AchievementGrade)))
                {
                    var look = Host.Build.Go(grade.ToString(), medal.transform);
                    // Each grade look starts hidden; nothing in this method turns one on.
                    look.SetActive(false);
                    grades.SetValue(grade, look);
                }

                medals.SetValue(achievement, grades);
            }

            var canvas = Host.Build.Ui("Canvas", null);
            canvas.Add<CanvasScaler>();
            // One black rect is shared by the details window and the screen.
            var blackRect = MetaScene.Element<BlackRect>("BlackRect", canvas.transform, GameUiElementAnimation.Color);
            var details = MetaScene.Element<GameWindow>("Details", canvas.transform).Set("_blackRect", blackRect);
            Host.Build.Button("Hide", details.transform, details.Hide);
            var screen = Host.Build.Ui("AchievementsScreen", canvas.transform).Add<AchievementsScreen>();
            screen.Set("_details", details)
                .Set("_icon", Host.Build.Ui("Icon", details.transform).Add<Image>())
                .Set("_grade", Host.Build.Text("Grade", details.transform))
                .Set("_text", Host.Build.Text("Text", details.transform))
                .Set("_achievementsIcons", Host.Build.Enumed<EnumedArray<Sprite, AchievementGrade>, Achievement>(a =>
                    Host.Build.Enumed<Sprite, AchievementGrade>(g => Host.Build.BlankSprite($"{a}{g}"))))
                .Set("_achievements", medals)
                .Set("_blackRect", blackRect);
            Host.Build.Button("Exit", screen.transform, screen.Exit).gameObject.Add<EscapeButton>();
            // Wire comes last, after every field of the screen has been set.
            Host.Build.Wire(screen);
        }
    }
}
