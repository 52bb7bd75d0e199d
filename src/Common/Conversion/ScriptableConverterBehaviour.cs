/*
 * Connects an assigned converter asset to the entity conversion pipeline by forwarding each
 * Convert call, together with this component's game object.
 */
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Common.Conversion
{
    public class ScriptableConverterBehaviour : MonoBehaviour, IConvertGameObjectToEntity
    {
        [SerializeField] private ScriptableConverter _converter;
        
        public ScriptableConverter Converter => _converter;
        
        public void Convert(Entity entity, EntityManager dstManager,
            GameObjectConversionSystem conversionSystem)
        {
            _converter.Convert(gameObject, entity, dstManager, conversionSystem);
        }
    }
}
