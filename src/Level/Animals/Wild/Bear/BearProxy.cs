/*
 * Callbacks on the bear GameObject that move its entity between states by adding
 * BearTransitionData instead of setting the state directly. ParachuteFinish picks Caged or
 * FindTarget from current health and enables the kill collider two seconds later; DestroyCage
 * enables it at once and sends the bear to FindTarget.
 */
using System.Collections;
using FarmFrenzy.Common;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    public class BearProxy : GameObjectEntityProxy
    {
        [SerializeField]
        private Collider _killCollider;
        
        public Collider KillCollider => _killCollider;


        public void ParachuteFinish()
        {
            // Health can already be at or below zero here because DamageSystem keeps subtracting
            // during the Appear state but skips the Caged transition while BearAppearStateData is
            // present; this check applies that deferred cage.
            var bearHealthData = EntityManager.GetComponentData<BearHealthData>(GameObjectEntity);
            EntityManager.AddComponentData(GameObjectEntity, 
                bearHealthData.Value <= 0 
                    ? new BearTransitionData {State = BearState.Caged}
                    : new BearTransitionData {State = BearState.FindTarget });

            StartCoroutine(EnableKillCollider());
        }

        /// <summary>
        /// Coroutine on this MonoBehaviour; if the GameObject is disabled or destroyed before the
        /// two seconds elapse, the collider is never enabled by it.
        /// </summary>
        private IEnumerator EnableKillCollider()
        {
            yield return new WaitForSeconds(2f);
            _killCollider.enabled = true;
        }

        public void DestroyCage()
        {
            _killCollider.enabled = true;
            EntityManager.AddComponentData(GameObjectEntity, 
                     new BearTransitionData { State = BearState.FindTarget });
        }
    }
}
