/*
 * Declares four system groups, each updated inside AnimalSystemGroup, so dog, cat,
 * producing-animal and bear systems can be ordered as separate blocks under one parent group.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals
{
    [UpdateInGroup(typeof(AnimalSystemGroup))]
    public class DogSystemGroup : ComponentSystemGroup
    {
        
    }
    
    [UpdateInGroup(typeof(AnimalSystemGroup))]
    public class CatSystemGroup : ComponentSystemGroup
    {
        
    }
    
    [UpdateInGroup(typeof(AnimalSystemGroup))]
    public class ProducingAnimalSystemGroup : ComponentSystemGroup
    {
    
    }
    
    [UpdateInGroup(typeof(AnimalSystemGroup))]
    public class BearSystemGroup : ComponentSystemGroup
    {
    
    }
}
