/*
 * Config asset holding buy and sell prices for four animals, each as a StoreItem; order 3 sets its
 * position in the create menu.
 */
using FarmFrenzy.Common;
using UnityEngine;

namespace FarmFrenzy.Level.Config.Price
{
    [CreateAssetMenu(menuName = "Farm Frenzy/Price/Animals", order = 3)]
    public class AnimalsPriceConfig : BaseScriptableConfig<AnimalsPriceConfig>
    {
        [SerializeField]
        private StoreItem _duck;
        [SerializeField]
        private StoreItem _pig;
        [SerializeField]
        private StoreItem _dog;
        [SerializeField]
        private StoreItem _cat;
    }
}
