/*
 * Holds a serialized scene name and converts implicitly to it as a string.
 */
using System;
using UnityEngine;

namespace GameOn.SceneField
{
    [Serializable]
    public class SceneField
    {
        [SerializeField] private string _sceneName;

        public static implicit operator string(SceneField sceneField)
        {
            // A null SceneField throws NullReferenceException here.
            return sceneField._sceneName;
        }
    }
}
