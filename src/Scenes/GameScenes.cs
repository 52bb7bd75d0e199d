/*
 * Serializable list of scene references: fixed meta, achievements and credits scenes, plus level
 * scenes looked up by LevelWeather through an enum-indexed array.
 */
using System;
using GameOn.EnumedArray;
using GameOn.SceneField;
using FarmFrenzy.Core.Level;
using UnityEngine;

namespace FarmFrenzy.Scenes
{
    [Serializable]
    public class GameScenes
    {
        [SerializeField]
        private SceneField _achievementsScene;

        public SceneField MetaScene => _metaScene;

        [SerializeField]
        private SceneField _metaScene;

        public SceneField AchievementsScene => _achievementsScene;

        public SceneField CreditsScene => _creditsScene;
        [SerializeField]
        private SceneField _creditsScene;

        [SerializeField]
        private EnumedArray<SceneField, LevelWeather> _levelScenes;


        /// <summary>
        /// The weather selects a single scene slot, so levels that share a weather load the same
        /// scene.
        /// </summary>
        public SceneField GetLevelScene(LevelWeather levelWeather)
        {
            return _levelScenes.GetValue(levelWeather);
        }
    }
}
