/*
 * Scene behaviour holding a serialized FxInstaller reference, kept under its earlier serialized
 * name so existing scene data still loads.
 */
using FarmFrenzy.FX;
using UnityEngine;
using UnityEngine.Serialization;

namespace FarmFrenzy.Level.Config
{
    public class LevelConfigsStorage : MonoBehaviour
    {
        /// <summary>
        /// FormerlySerializedAs maps data saved under "_fxSpawnConfig" onto this field, so renaming
        /// it does not blank existing scenes.
        /// </summary>
        [FormerlySerializedAs("_fxSpawnConfig")]
        [SerializeField] 
        private FxInstaller fxInstaller;
    }
}
