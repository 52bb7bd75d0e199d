/*
 * Runs the UI systems after the transform systems each frame.
 */
using Unity.Entities;
using Unity.Transforms;

namespace FarmFrenzy.LevelUI {
    [UpdateAfter(typeof(TransformSystemGroup))]
    public class UISystemGroup : ComponentSystemGroup {
    }
}
