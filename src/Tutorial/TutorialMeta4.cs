/*
 * Runs a multi-stage meta-map tutorial once the active profile's LevelResults entry at index 3 is
 * at least TwoStars while the bottom meta screen is shown. It leads the player from the shop
 * button through several shop slots to the upgrade buy button. On each Update frame it checks the
 * stages in order and builds a TutorialDescription for the first unfinished stage whose window
 * condition holds. It passes that description to TutorialWindow.Instance.Show and marks the stage
 * complete through the base class, so at most one hint is shown per frame. Later stages need
 * MainShopWindow or BuildingUpgradeDetailsWindow to be open, so the chain pauses while those
 * windows are closed.
 */
using System.Linq;
using FarmFrenzy.Configs;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.MetaMap;
using FarmFrenzy.MetaMap.MetaMap;
using FarmFrenzy.MetaMap.MetaMap.Coin;
using FarmFrenzy.MetaMap.MetaMap.MainShop;
using FarmFrenzy.MetaMap.MetaMap.MetaBuildings;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Unity.Entities;
using Zenject;
using Entity = Unity.Entities.Entity;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Tutorial
{
    public class TutorialMeta4 : TutorialStep
    {
        /// <summary>
        /// Found once in Start; it supplies every window, button and slot that the stages wait for
        /// and point at.
        /// </summary>
        private MetaMapController _metaMapController;
        private EntityManager _entityManager;
        private EntityQuery _coinsQuery;
        private Profile _activeProfile;
        private float _time;

        protected override TutorialSteps CurrentStep => TutorialSteps.Meta4;

        private void Start()
        {
            // Stage 9 is the last stage, so once it counts as complete the component removes
            // itself and Update never runs for it.
            if (IsStepComplete(9))
            {
                Destroy(this);
                return;
            }

            // Update reads MetaScreenBottom and the windows from this reference every frame, so a
            // MetaMapController is expected to exist in the scene when this runs.
            _metaMapController = FindObjectOfType<MetaMapController>();
            _entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
            // Matches coin entities that have Transform and CoinData and lack CoinAppearData.
            _coinsQuery = _entityManager.CreateEntityQuery(
                ComponentType.ReadOnly<Transform>(),
                ComponentType.ReadOnly<CoinData>(),
                ComponentType.Exclude<CoinAppearData>()
            );
            // The profile is cached once, and LevelResults is read from this same instance on
            // every frame.
            _activeProfile = ProfileProvider.ActiveProfile;
        }

        private void Update()
        {
            // Every stage, including the first, waits while MetaScreenBottom is hidden.
            if (!_metaMapController.MetaScreenBottom.Shown)
            {
                return;
            }
            
            // Relies on the ordering of LevelResult: any result ranked below TwoStars at index 3
            // keeps the tutorial dormant, and this check returns on every frame until that
            // changes.
            if (_activeProfile.ProfileLevels.LevelResults[3] < LevelResult.TwoStars)
            {
                return;
            }
            
            // Stage 0 only records that the unlock condition was met and shows nothing; there is
            // no return here, so the same frame goes on to stage 1.
            if (!IsStepComplete(0))
            {
                CompleteStep(0);
            }
            
            // Stage 1 points a down arrow at the shop button, shifted 60 units to the right; it
            // leaves IgnoreButton false and sets MetaIgnoreWindow, unlike the in-shop stages that
            // follow.
            if (IsStepComplete(0) && !IsStepComplete(1))
            {
                var description = new TutorialDescription
                {
                    Text = "tutorial_meta4_2",
                    ArrowType = ArrowType.Down,
                    Offset = Vector3.right * 60,
                    TutorialButtonImage = _metaMapController.ShopButton.GetComponent<Image>(),
                    TutorialEntity = Entity.Null,
                    TutorialEntityPosition = Vector3.zero,
                    Delay = 0.5f,
                    Right = true,
                    MetaIgnoreWindow = true
                };
                
                TutorialWindow.Instance.Show(description);
                CompleteStep(1);
                // Each stage returns after showing its hint, so the next stage waits at least one
                // more frame and must pass its own window check.
                return;
            }
            
            // Stage 2 shows text with no arrow and no target once the main shop window is open; if
            // the shop is closed first, the chain waits until it is reopened.
            if (IsStepComplete(1) && !IsStepComplete(2) && _metaMapController.MainShopWindow.Shown)
            {
                var description = new TutorialDescription
                {
                    Text = "tutorial_meta4_3",
                    ArrowType = ArrowType.None,
                    Offset = Vector3.zero,
                    TutorialButtonImage = null,
                    TutorialEntity = Entity.Null,
                    TutorialEntityPosition = Vector3.zero,
                    IgnoreButton = true,
                    Delay = 0.5f,
                    Right = true
                };
                
                TutorialWindow.Instance.Show(description);
                CompleteStep(2);
                return;
            }
            
            if (IsStepComplete(2) && !IsStepComplete(3) && _metaMapController.MainShopWindow.Shown)
            {
                // Stages 3 to 6 each take the first shop slot whose LevelBuilding matches (Car,
                // Warehouse, WaterPump, BearCage) and point at that slot's own Image with
                // IgnoreButton set.
                var slot = _metaMapController.MainShopWindow.Slots.FirstOrDefault(s => s.LevelBuilding == LevelBuilding.Car);
                
                // A missing slot leaves the stage unfinished and returns, so the stage is retried
                // every frame while the shop stays open and no later stage can run past it.
                if (slot == null)
                {
                    return;
                }
                
                var description = new TutorialDescription
                {
                    Text = "tutorial_meta4_4",
                    ArrowType = ArrowType.Down,
                    Offset = Vector3.zero,
                    TutorialButtonImage = slot.GetComponent<Image>(),
                    TutorialEntity = Entity.Null,
                    TutorialEntityPosition = Vector3.zero,
                    IgnoreButton = true,
                    Delay = 0.5f,
                    Right = true
                };
                
                TutorialWindow.Instance.Show(description);
                CompleteStep(3);
                return;
            }
            
            if (IsStepComplete(3) && !IsStepComplete(4) && _metaMapController.MainShopWindow.Shown)
            {
                var slot = _metaMapController.MainShopWindow.Slots.FirstOrDefault(s => s.LevelBuilding == LevelBuilding.Warehouse);
                
                if (slot == null)
                {
                    return;
                }

                // Unlike the other slot stages, this description leaves Right at its default of
                // false.
                var description = new TutorialDescription
                {
                    Text = "tutorial_meta4_5",
                    ArrowType = ArrowType.Down,
                    Offset = Vector3.zero,
                    TutorialButtonImage = slot.GetComponent<Image>(),
                    TutorialEntity = Entity.Null,
                    TutorialEntityPosition = Vector3.zero,
                    IgnoreButton = true,
                    Delay = 0.5f
                };
                
                TutorialWindow.Instance.Show(description);
                CompleteStep(4);
                return;
            }
            
            if (IsStepComplete(4) && !IsStepComplete(5) && _metaMapController.MainShopWindow.Shown)
            {
                var slot = _metaMapController.MainShopWindow.Slots.FirstOrDefault(s => s.LevelBuilding == LevelBuilding.WaterPump);
                
                if (slot == null)
                {
                    return;
                }
                
                var description = new TutorialDescription
                {
                    Text = "tutorial_meta4_6",
                    ArrowType = ArrowType.Down,
                    Offset = Vector3.zero,
                    TutorialButtonImage = slot.GetComponent<Image>(),
                    TutorialEntity = Entity.Null,
                    TutorialEntityPosition = Vector3.zero,
                    IgnoreButton = true,
                    Delay = 0.5f,
                    Right = true
                };
                
                TutorialWindow.Instance.Show(description);
                CompleteStep(5);
                return;
            }
            
            if (IsStepComplete(5) && !IsStepComplete(6) && _metaMapController.MainShopWindow.Shown)
            {
                var slot = _metaMapController.MainShopWindow.Slots.FirstOrDefault(s => s.LevelBuilding == LevelBuilding.BearCage);
                
                if (slot == null)
                {
                    return;
                }
                
                var description = new TutorialDescription
                {
                    Text = "tutorial_meta4_7",
                    ArrowType = ArrowType.Down,
                    Offset = Vector3.zero,
                    TutorialButtonImage = slot.GetComponent<Image>(),
                    TutorialEntity = Entity.Null,
                    TutorialEntityPosition = Vector3.zero,
                    IgnoreButton = true,
                    Delay = 0.5f,
                    Right = true
                };

                TutorialWindow.Instance.Show(description);
                CompleteStep(6);
                return;
            }
            
            // Stage 7 targets the Image on the Bakery slot's Button rather than the slot itself,
            // and leaves IgnoreButton false with MetaIgnoreWindow set, like stage 1.
            if (IsStepComplete(6) && !IsStepComplete(7) && _metaMapController.MainShopWindow.Shown)
            {
                var slot = _metaMapController.MainShopWindow.Slots.FirstOrDefault(s => s.LevelBuilding == LevelBuilding.Bakery);
                
                if (slot == null)
                {
                    return;
                }
                
                var description = new TutorialDescription
                {
                    Text = "tutorial_meta4_8",
                    ArrowType = ArrowType.Down,
                    Offset = Vector3.zero,
                    TutorialButtonImage = slot.Button.GetComponent<Image>(),
                    TutorialEntity = Entity.Null,
                    TutorialEntityPosition = Vector3.zero,
                    Delay = 0.5f,
                    Right = true,
                    MetaIgnoreWindow = true
                };
                
                TutorialWindow.Instance.Show(description);
                
                CompleteStep(7);
                return;
            }

            // Stage 8 waits for the building upgrade details window instead of the shop and points
            // at its BuyButton with a shorter 0.1 delay; it reuses stage 7's tutorial_meta4_8
            // text.
            if (IsStepComplete(7) && !IsStepComplete(8) && _metaMapController.BuildingUpgradeDetailsWindow.Shown)
            {
                var description = new TutorialDescription
                {
                    Text = "tutorial_meta4_8",
                    ArrowType = ArrowType.Down,
                    Offset = Vector3.zero,
                    TutorialButtonImage = _metaMapController.BuildingUpgradeDetailsWindow.BuyButton
                        .GetComponent<Image>(),
                    TutorialEntity = Entity.Null,
                    TutorialEntityPosition = Vector3.zero,
                    Delay = 0.1f,
                    Right = true,
                    MetaIgnoreWindow = true
                };

                TutorialWindow.Instance.Show(description);

                CompleteStep(8);
                return;
            }
            
            // Stage 9 needs the main shop to be open again after stage 8, and shows a final text
            // with no arrow.
            if (IsStepComplete(8) && !IsStepComplete(9) && _metaMapController.MainShopWindow.Shown)
            {
                var description = new TutorialDescription
                {
                    Text = "tutorial_meta4_9",
                    ArrowType = ArrowType.None,
                    Offset = Vector3.zero,
                    TutorialButtonImage = null,
                    TutorialEntity = Entity.Null,
                    TutorialEntityPosition = Vector3.zero,
                    IgnoreButton = true,
                    Delay = 0.5f,
                    Right = true
                };
                
                TutorialWindow.Instance.Show(description);
                // Completing stage 9 makes every branch above false, so later frames do nothing;
                // Start also tests this stage when deciding to drop the component.
                CompleteStep(9);
            }
        }
    }
}
