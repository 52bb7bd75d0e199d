/*
 * Advances each effect's elapsed time by the frame delta and, once it reaches the total lifetime,
 * destroys both the effect's GameObject and its entity.
 */
using FarmFrenzy.Level;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.FX
{
  [UpdateInGroup(typeof(FxSystemGroup))]
  public class FxCleanUpSystem : ComponentSystem
  {
    protected override void OnUpdate()
    {
      float deltaTime = Time.DeltaTime;
      Entities.ForEach((Entity entity, Transform transform, ref FxTimeData fxTimeData) =>
      {
        fxTimeData.CurrentTime += deltaTime;
        if (fxTimeData.CurrentTime < fxTimeData.TotalTime)      
          return;
                
        Object.Destroy(transform.gameObject);
        // The entity is destroyed through the deferred command buffer because structural changes
        // cannot be made inside ForEach.
        PostUpdateCommands.DestroyEntity(entity);
      });
    }
  }
}
