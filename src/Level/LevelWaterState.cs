/*
 * Treats all water pump entities in a world as one shared water supply. GetWaterLevel totals their
 * water levels, and ConsumeWater drains pumps one after another in query order until the requested
 * amount is taken. Both reuse one query created in the constructor.
 */
using System.Linq;
using FarmFrenzy.Level.Buildings.WaterPump;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;

namespace FarmFrenzy.Level
{
    public class LevelWaterState
    {
        private World _levelWorld;
        /// <summary>
        /// Built once in the constructor and reused by both methods, so it always reflects the
        /// pumps currently in the world.
        /// </summary>
        private EntityQuery _waterPumpsQuery;
        
        public LevelWaterState(World levelWorld)
        {
            _levelWorld = levelWorld;
            _waterPumpsQuery = levelWorld.EntityManager.CreateEntityQuery(typeof(WaterPumpWaterLevelData));
        }

        public int GetWaterLevel()
        {
            // Temporary native array; it is disposed before returning so the allocation does not
            // leak.
            var waterPumpWaterLevelDatas = _waterPumpsQuery.ToComponentDataArray<WaterPumpWaterLevelData>(Allocator.TempJob);
            var result = waterPumpWaterLevelDatas.Sum(waterPumpWaterLevelData => waterPumpWaterLevelData.Value);
            waterPumpWaterLevelDatas.Dispose();
            return result;
        }
        
        /// <summary>
        /// Takes water pump by pump: with pumps holding 3 and 5 and a request of 4, the first drops
        /// to 0 and the second to 4. If the request exceeds the total, every pump is emptied and
        /// the excess is dropped.
        /// </summary>
        public void ConsumeWater(int value)
        {
            if (value == 0)
            {
                return;
            }
            
            var entityManager = _levelWorld.EntityManager;
            
            // Both arrays come from the same query, so index i of each refers to the same pump
            // entity.
            var waterPumpsEntities = _waterPumpsQuery.ToEntityArray(Allocator.TempJob);
            var waterPumpWaterLevelDatas = _waterPumpsQuery.ToComponentDataArray<WaterPumpWaterLevelData>(Allocator.TempJob);
            
            for (var i = 0; i < waterPumpWaterLevelDatas.Length; i++)
            {
                var waterPumpWaterLevelData = waterPumpWaterLevelDatas[i];
                var valueToDecrease = math.min(value, waterPumpWaterLevelData.Value);
                value -= valueToDecrease;
                
                entityManager.SetComponentData(waterPumpsEntities[i],
                    new WaterPumpWaterLevelData()
                    {
                        Value = waterPumpWaterLevelData.Value - valueToDecrease
                    });
                
                // Stops early once the request is met, so later pumps keep their water.
                if (value == 0)
                {
                    break;
                }
            }
            
            waterPumpsEntities.Dispose();
            waterPumpWaterLevelDatas.Dispose();
        }
    }
}
