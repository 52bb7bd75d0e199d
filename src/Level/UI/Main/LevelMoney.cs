/*
 * HUD label that shows the level's money, reformatted each frame with ToKString. Injection through
 * Init must happen before the first Update.
 */
using FarmFrenzy.Common;
using TMPro;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Level.UI.Main
{
    public class LevelMoney : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _label;

        private LevelState _levelState;
        
        [Inject]
        public void Init(LevelState levelState)
        {
            _levelState = levelState;
        }

        private void Update()
        {
            _label.text = _levelState.Money.ToKString();
        }
    }
}
