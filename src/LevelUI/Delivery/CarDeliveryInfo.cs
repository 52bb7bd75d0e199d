/*
 * Holds the UI references for the car delivery progress panel: its content element, progress bar,
 * ETA text and money text. CarDeliveryInfoSystem reads and updates these fields every frame.
 */
using FarmFrenzy.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace FarmFrenzy.LevelUI.Delivery
{
    public class CarDeliveryInfo : MonoBehaviour
    {
        [SerializeField] private GameUiElement _content;
        public GameUiElement Content => _content; 
        
        [SerializeField] private Image _bar;
        public Image Bar => _bar; 
        
        [SerializeField] private TextMeshProUGUI _etaText;
        public TextMeshProUGUI EtaText => _etaText; 

        [SerializeField] private TextMeshProUGUI _moneyText;
        public TextMeshProUGUI MoneyText => _moneyText;

        /// <summary>
        /// Tracks whether the content is hidden, so the system calls Show or Hide only when the
        /// state actually changes.
        /// </summary>
        public bool Hidden;

        /// <summary>
        /// Starts hidden so that the first frame with a running car ride triggers Show.
        /// </summary>
        private void Awake()
        {
            Hidden = true;
            _content.Hide(true);
        }
    }
}
