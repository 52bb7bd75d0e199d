/*
 * During conversion, gives an entity easing settings that run from 0 up to the authored x scale of
 * the game object. It also adds a progress component starting from defaults and an
 * EasingTransformScaleData tag, so the easing systems pick the entity up.
 */
using Unity.Entities;
using FarmFrenzy.Common.Animation.Easing;
using UnityEngine;

namespace FarmFrenzy.Common.Animation.Easing
{
    [CreateAssetMenu(menuName = "Common/Easing/EasingTransformScaleInstaller", order = 0)]
    public class EasingTransformScaleProxyInstaller : ScriptableProxyInstaller
    {
        /// <summary>
        /// Only TotalTime and Function are read from these serialized settings; Install replaces
        /// the start and end values.
        /// </summary>
        [SerializeField] private EasingSettingsData _easingSettings;

        public override void Install(GameObject gameObject, Entity entity, EntityManager dstManager,
            GameObjectConversionSystem conversionSystem)
        {
            // EndValue takes only the x component of localScale, so a local scale of (2, 3, 1)
            // eases from 0 to 2.
            dstManager.AddComponentData(entity, new EasingSettingsData
            {
                TotalTime = _easingSettings.TotalTime,
                Function = _easingSettings.Function,
                StartValue = 0,
                EndValue = gameObject.transform.localScale.x
            });
            // Added with default values, so progress starts at 0 and the easing begins on the next
            // easing update.
            dstManager.AddComponent<EasingProgressData>(entity);
            dstManager.AddComponent<EasingTransformScaleData>(entity);
        }
    }
}
