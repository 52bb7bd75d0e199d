/*
 * Abstract asset type whose subclasses convert a game object into entity data, so conversion logic
 * can live in reusable assets.
 */
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Common.Conversion
{
    public abstract class ScriptableConverter : ScriptableObject
    {
        public abstract void Convert(GameObject gameObject, Entity entity, EntityManager dstManager,
            GameObjectConversionSystem conversionSystem);
    }
}
