/*
 * Config asset with five integer price fields each for the kitchen, bakery and confectionery,
 * grouped in the inspector by building. The fields are private and serialized only, so their
 * values are set on the asset in the editor.
 */
using FarmFrenzy.Common;
using UnityEngine;

namespace FarmFrenzy.Level.Config.Price
{
    [CreateAssetMenu(menuName = "Farm Frenzy/Price/Producer Buildings", order = 1)]
    public class ProducerBuildingsPriceConfig : BaseScriptableConfig<ProducerBuildingsPriceConfig>
    {
        /// <summary>
        /// Each header labels the group of five fields after it, suffixed 1 through 5.
        /// </summary>
        [Header("Kitchen")]
        [SerializeField]
        private int _kitchen1;
        [SerializeField]
        private int _kitchen2;
        [SerializeField]
        private int _kitchen3;
        [SerializeField]
        private int _kitchen4;
        [SerializeField]
        private int _kitchen5;

        [Header("Bakery")]
        [SerializeField]
        private int _bakery1;
        [SerializeField]
        private int _bakery2;
        [SerializeField]
        private int _bakery3;
        [SerializeField]
        private int _bakery4;
        [SerializeField]
        private int _bakery5;

        [Header("Confectionery")]
        [SerializeField]
        private int _confectionery1;
        [SerializeField]
        private int _confectionery2;
        [SerializeField]
        private int _confectionery3;
        [SerializeField]
        private int _confectionery4;
        [SerializeField]
        private int _confectionery5;
    }
}
