/*
 * Holds an entity manager, a car query and a car delivery window, and declares no methods.
 */
using FarmFrenzy.LevelUI.Delivery.Car;
using Unity.Entities;

namespace FarmFrenzy.Tutorial
{
    public class TutorialLevelUnknownCar
    {
        private EntityManager _entityManager;
        private EntityQuery _carQuery;

        private CarDeliveryWindow _carDeliveryWindow;
    }
}
