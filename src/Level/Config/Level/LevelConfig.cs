/*
 * Defines a level asset that exposes four goals and the goods types for plane delivery. During
 * conversion it turns its car and plane flags and its bear list into standalone ECS entities. Each
 * enabled flag yields one entity with SpawnCarPlaneData, and the Car field tells car from plane.
 * Each bear entry yields one entity that holds that BearSpawnData plus a BearSpawnTime.
 */
using System;
using FarmFrenzy.Common.Conversion;
using FarmFrenzy.Core.Level.Goods;
using FarmFrenzy.Level.Animals.Wild.Bear;
using FarmFrenzy.Level.Buildings;
using FarmFrenzy.Level.Goals;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Config.Level
{
    [CreateAssetMenu(menuName = "Farm Frenzy/Level/Level Config")]
    public class LevelConfig : ScriptableConverter
    {
        [SerializeField]
        [Header("Goals")]
        private GoalData _goal1;
        [SerializeField]
        private GoalData _goal2;
        [SerializeField]
        private GoalData _goal3;
        [SerializeField]
        private GoalData _goal4;

        [Header("Main Objects")]
        [SerializeField]
        private bool _car;
        [SerializeField]
        private bool _plane;

        [Header("Plane delivery")]
        [SerializeField]
        private LevelGoods[] _goodsTypesForPlaneDelivery;

        [Header("Bears")]
        [SerializeField]
        private BearSpawnData[] _bearSpawn;

        public GoalData Goal1 => _goal1;
        public GoalData Goal2 => _goal2;
        public GoalData Goal3 => _goal3;
        public GoalData Goal4 => _goal4;
        public LevelGoods[] GoodsTypesForPlaneDelivery => _goodsTypesForPlaneDelivery;

        /// <summary>
        /// New entities are created through dstManager, and the entity passed in gets no components
        /// from this method.
        /// </summary>
        public override void Convert(GameObject gameObject, Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            if (_car)
            {
                Entity spawnCarEntity = dstManager.CreateEntity();
                
                // With both flags set, two separate entities are created, one with Car true and
                // one with Car false.
                dstManager.AddComponentData(spawnCarEntity, new SpawnCarPlaneData
                {
                    Car = true
                });
            }

            if (_plane)
            {
                Entity spawnPlaneEntity = dstManager.CreateEntity();
                
                dstManager.AddComponentData(spawnPlaneEntity, new SpawnCarPlaneData
                {
                    Car = false
                });
            }

            // An empty array creates no bear entities.
            foreach (BearSpawnData bearSpawnData in _bearSpawn)
            {
                Entity bearSpawnEntity = dstManager.CreateEntity();
                
                dstManager.AddComponentData(bearSpawnEntity, bearSpawnData);
                // BearSpawnTime is added with default values, so each bear's timing starts from
                // its default state.
                dstManager.AddComponent<BearSpawnTime>(bearSpawnEntity);
            }
        }
    }
}
