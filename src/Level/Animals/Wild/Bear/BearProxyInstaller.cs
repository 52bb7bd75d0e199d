/*
 * Scriptable installer that makes a bear clickable and seeds its ECS state. It adds a
 * PointerColliderProxy for pointer input, adds and converts a RendererHighlightProxy only when
 * none exists, then copies the settings, starts the bear in Appear with full health and adds the
 * Appear tag that DamageSystem and BearProxy check.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Common.Input;
using FarmFrenzy.LevelUI.RendererHighlight;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    [CreateAssetMenu(menuName = "Level/Disasters/BearProxyInstaller")]
    public class BearProxyInstaller : ScriptableProxyInstaller
    {
        [SerializeField]
        private BearSettingsData _bearSettings;

        public override void Install(GameObject gameObject, Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            gameObject.AddComponent<PointerColliderProxy>();
            // Avoids a second highlight proxy when the prefab already has one; in that case the
            // existing proxy's Convert is not called from here.
            if (gameObject.GetComponent<RendererHighlightProxy>() == null)
            {
                gameObject.AddComponent<RendererHighlightProxy>()
                    .Convert(entity, dstManager, conversionSystem);
            }
            dstManager.AddComponentData(entity, _bearSettings);
            dstManager.AddComponentData(entity, new BearStateData(){State = BearState.Appear});
            // Health starts at TotalHealth, e.g. 100, which gives BearSpeedSystem a modifier of 1
            // until the first click.
            dstManager.AddComponentData(entity, new BearHealthData {Value = _bearSettings.TotalHealth});
            dstManager.AddComponent<BearAppearStateData>(entity);
        }
    }
}
