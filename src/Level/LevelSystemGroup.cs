/*
 * Declares the ECS system groups and the order they run in each frame. SpawnSystemGroup runs
 * before LevelSystemGroup, and LevelSystemGroup finishes before TransformSystemGroup, so positions
 * set by level systems are included in that frame's transforms. Inside the level group, weather
 * runs before grass, and grass and goods run after animals. Goals and FX run after the whole level
 * group, so they read that frame's results.
 */
using Unity.Entities;
using Unity.Transforms;

namespace FarmFrenzy.Level
{
    /// <summary>
    /// Gameplay systems finish before transform systems apply positions.
    /// </summary>
    [UpdateBefore(typeof(TransformSystemGroup))]
    public class LevelSystemGroup : ComponentSystemGroup
    {
    }

    [UpdateBefore(typeof(LevelSystemGroup))]
    public class SpawnSystemGroup : ComponentSystemGroup
    {
    }

    [UpdateInGroup(typeof(LevelSystemGroup))]
    public class AnimalSystemGroup : ComponentSystemGroup
    {
    }
    
    [UpdateInGroup(typeof(LevelSystemGroup))]
    [UpdateAfter(typeof(AnimalSystemGroup))]
    public class GoodsSystemGroup : ComponentSystemGroup
    {   
    }
    
    [UpdateInGroup(typeof(LevelSystemGroup))]
    [UpdateBefore(typeof(GrassSystemGroup))]
    public class WeatherSystemGroup : ComponentSystemGroup
    {
    }

    [UpdateInGroup(typeof(LevelSystemGroup))]
    [UpdateAfter(typeof(AnimalSystemGroup))]
    public class GrassSystemGroup : ComponentSystemGroup
    {
    }

    [UpdateInGroup(typeof(LevelSystemGroup))]
    public class ProducerBuildingSystemGroup : ComponentSystemGroup
    {
    }

    [UpdateInGroup(typeof(LevelSystemGroup))]
    public class WaterPumpSystemGroup : ComponentSystemGroup
    {
    }

    [UpdateInGroup(typeof(LevelSystemGroup))]
    public class CarSystemGroup : ComponentSystemGroup
    {
    }
    
    [UpdateInGroup(typeof(LevelSystemGroup))]
    public class PlaneSystemGroup : ComponentSystemGroup
    {
    }
    
    [UpdateInGroup(typeof(LevelSystemGroup))]
    public class WarehouseSystemGroup : ComponentSystemGroup
    {
    }
    
    /// <summary>
    /// Goals are evaluated only after every level subsystem has updated state for the frame.
    /// </summary>
    [UpdateAfter(typeof(LevelSystemGroup))]
    public class GoalsSystemGroup : ComponentSystemGroup
    {
    }
    
    [UpdateAfter(typeof(LevelSystemGroup))]
    public class FxSystemGroup : ComponentSystemGroup
    {
    }
}
