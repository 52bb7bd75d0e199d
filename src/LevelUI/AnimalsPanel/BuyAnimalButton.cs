/*
 * Shop button for one animal kind. It removes itself when the level forbids buying that kind;
 * otherwise it shows the price, buys one animal when money allows, and stays clickable only while
 * the player can afford it.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Level;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.LevelUI.AnimalsPanel
{
	public class BuyAnimalButton : MonoBehaviour
	{
		[SerializeField] private LevelAnimal _animal;

		public LevelAnimal Animal => _animal;

		private Button _button;
		private int _animalPrice;
		
		[Inject] private ILevelDescription _levelDescription;
		[Inject] private LevelState _levelState;
		[Inject] private LevelAnimalsState _levelAnimalsState;
		[Inject] private LevelAnimalsPrices _levelAnimalsPrices;

		private void Start()
		{
			var animalSettings = _levelDescription.AnimalsSettings.GetValue(_animal);
			if (!animalSettings.CanBuy)
			{
				Destroy(gameObject);
				return;
			}

			_animalPrice = _levelAnimalsPrices.GetAnimalPrice(_animal).BuyPrice;
			_button = GetComponent<Button>();
			GetComponentInChildren<TextMeshProUGUI>().text = StringUtils.ToKString(_animalPrice);
		}

		public void BuyAnimal()
		{
			if (_levelState.TrySpendMoney(_animalPrice))
			{
				// A single animal is placed at a random field point, and only after TrySpendMoney
				// reports that the money was taken.
				_levelAnimalsState.AddAnimals(_animal, 1);
			}
		}

		private void Update()
		{
			if (!_levelState.Started)
			{
				return;
			}
			
			// Before the level starts, the button's interactable state is left as it is.
			_button.interactable = _levelState.Money >=  _animalPrice;
		}
	}
}
