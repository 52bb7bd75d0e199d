/*
 * Freezes and thaws one animal's game object while keeping its entity informed. Convert stores the
 * entity and its manager, which Freeze needs in order to add the frozen marker, so Freeze depends
 * on conversion having run first. While frozen, the animal's own collider is on, and its
 * navigation agent and bear collider are off. UnFreeze reverses these object-side changes, but it
 * leaves removal of the frozen marker to its caller.
 */
using FarmFrenzy.Common;
using FarmFrenzy.FX;
using FarmFrenzy.Level.Animals.Movement;
using UnityEngine;
using UnityEngine.AI;
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Producing
{
    public class AnimalFreeze : MonoBehaviour, IConvertGameObjectToEntity
    {
        private static readonly int TimeModifier = Animator.StringToHash("TimeModifier");
        private static readonly int Speed = Animator.StringToHash("Speed");
        private static readonly int FreezeParameter = Animator.StringToHash("Freeze");

        private Animator _animator;
        private Collider _collider;
        private NavMeshAgent _navMeshAgent;
        
        [SerializeField] private Collider _bearCollider;
        
        private bool _frozen;
        private EntityManager _entityManager;
        private Entity _entity;

        public bool Frozen => _frozen;

        private void Awake()
        {
            _collider = GetComponent<Collider>();
            _animator = GetComponent<Animator>();
            _navMeshAgent = GetComponent<NavMeshAgent>();
            // The animal's own collider stays off until the animal is frozen.
            _collider.enabled = false;
        }

        public void Freeze()
        {
            _collider.enabled = true;

            // This marker is what lets the frozen system count clicks and makes the health system
            // skip this animal.
            _entityManager.AddComponent<AnimalFrozenData>(_entity);
            
            _animator.SetFloat(TimeModifier, 0f);
            _animator.SetFloat(Speed, 0f);
            _animator.SetBool(FreezeParameter, true);
            _navMeshAgent.enabled = false;
            _bearCollider.enabled = false;
            _frozen = true;
        }

        public void UnFreeze()
        {
            _collider.enabled = false;
            _animator.SetFloat(TimeModifier, 1f);
            _animator.SetBool(FreezeParameter, false);
            _navMeshAgent.enabled = true;
            _bearCollider.enabled = true;
            _frozen = false;
        }

        public void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            // These are cached for Freeze, which runs outside conversion.
            _entityManager = dstManager;
            _entity = entity;
        }
    }
}
