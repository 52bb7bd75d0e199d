/*
 * One level button in the calendar. Init stores the global level index and the click callback,
 * hides the button for locked levels, picks purple or normal sprites, shows the 1-based number,
 * disables the button for the selected level and lights the earned stars. OnClick passes the
 * stored index back to the callback.
 */
using FarmFrenzy.Core.Level;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace FarmFrenzy.MetaMap.MetaMap.Calendar
{
    public class CalendarWindowItem : MonoBehaviour
    {
        [SerializeField] private Button _button;
        [SerializeField] private Sprite _normalButtonSprite;
        [SerializeField] private SpriteState _normalButtonState;
        [SerializeField] private Sprite _purpleButtonSprite;
        [SerializeField] private SpriteState _purpleButtonState;
        [SerializeField] private RectTransform[] _stars;
        [SerializeField] private TextMeshProUGUI _label;
        
        private int _index;
        private System.Action<int> _callback;
        
        public void Init(LevelResult levelResult, bool selected, int index, System.Action<int> callback)
        {
            _index = index;
            _callback = callback;
            
            _button.gameObject.SetActive(levelResult != LevelResult.Locked);

            if (levelResult == LevelResult.PurpleStar)
            {
                _button.GetComponent<Image>().sprite = _purpleButtonSprite;
                _button.spriteState = _purpleButtonState;
            }
            else
            {
                _button.GetComponent<Image>().sprite = _normalButtonSprite;
                _button.spriteState = _normalButtonState;
            }
            
            _label.text = (index + 1).ToString();
            // The currently selected level cannot be clicked again.
            _button.interactable = !selected;

            // The star count is the LevelResult value minus one, so a value of 3 lights two stars,
            // and values 0 and 1 light none; this depends on the order of the enum.
            int starsActive = (int) levelResult - 1;
            for (int i = 0; i < _stars.Length; i++)
            {
                _stars[i].gameObject.SetActive(i < starsActive);
            }
        }

        public void OnClick()
        {
            _callback.Invoke(_index);
        }
    }
}
