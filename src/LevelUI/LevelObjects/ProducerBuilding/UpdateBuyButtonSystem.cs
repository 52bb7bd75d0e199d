/*
 * Defines a component system with an empty per-frame update. Running it changes no state.
 */
using FarmFrenzy.Level;
using FarmFrenzy.Level.Buildings.ProducerBuilding;
using FarmFrenzy.LevelUI.Animation;
using FarmFrenzy.UI;
using Unity.Entities;
using Zenject;

namespace FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding
{
    public class UpdateBuyButtonSystem: ComponentSystem
    {
        protected override void OnUpdate()
        {
      
        }
    }
}
