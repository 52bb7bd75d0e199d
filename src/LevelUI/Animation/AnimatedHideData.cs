/*
 * Current time counter for a UI element's hide animation.
 */
using Unity.Entities;

namespace FarmFrenzy.LevelUI.Animation
{
    public struct AnimatedHideData : IComponentData
    {
        public float CurrentTime;
    }
}
