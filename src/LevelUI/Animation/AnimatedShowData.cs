/*
 * Current time counter for a UI element's show animation.
 */
using Unity.Entities;

namespace FarmFrenzy.LevelUI.Animation
{
    public struct AnimatedShowData : IComponentData
    {
        public float CurrentTime;
    }
}
