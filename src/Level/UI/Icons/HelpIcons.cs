/*
 * Inspector-filled sprite sets for the help UI, keyed by LevelGoods: large icons, small icons and
 * greyed small icons. The tables are exposed whole rather than looked up per key, so callers can
 * read any entry they need.
 */
using FarmFrenzy.Core.Level.Goods;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Level.UI.Icons
{
    [System.Serializable]
    public class HelpIcons
    {
        [SerializeField]
        private EnumedArray<Sprite, LevelGoods> _bigIcons;
        [SerializeField]
        private EnumedArray<Sprite, LevelGoods> _smallIcons;
        [SerializeField]
        private EnumedArray<Sprite, LevelGoods> _smallIconsDisabled;

        public EnumedArray<Sprite, LevelGoods> BigIcons => _bigIcons;

        public EnumedArray<Sprite, LevelGoods> SmallIcons => _smallIcons;

        public EnumedArray<Sprite, LevelGoods> SmallIconsDisabled => _smallIconsDisabled;
    }
}
