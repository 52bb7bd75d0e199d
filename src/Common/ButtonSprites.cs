/*
 * Pairs a button's normal sprite with its SpriteState for the highlighted, pressed and disabled
 * looks. ApplySprites puts the normal sprite on the Image of the button's own GameObject and the
 * sprite transitions on the button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace FarmFrenzy.Common
{
    [Serializable]
    public class ButtonSprites
    {
        [SerializeField]
        private Sprite _normalSprite;

        [SerializeField]
        private SpriteState _spriteState;

        public Sprite NormalSprite => _normalSprite;

        public SpriteState SpriteState => _spriteState;
    }
    
    public static class ButtonSpritesUtil
    {
        public static void ApplySprites(this Button button, ButtonSprites buttonSprites)
        {
            button.GetComponent<Image>().sprite = buttonSprites.NormalSprite;
            button.spriteState = buttonSprites.SpriteState;
        }
    }
}
