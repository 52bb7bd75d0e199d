/*
 * Turns ShowWindowData entities into window requests on LevelUiController. The controller is
 * looked up again for as long as it is missing. Each request entity is destroyed through
 * PostUpdateCommands after the loop, so a request made with no controller present is dropped
 * rather than retried.
 */
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.LevelUI.LevelWindow
{
    public class LevelWindowsSystem : ComponentSystem
    {
        private LevelUiController _levelUiController;

        protected override void OnCreate()
        {
            base.OnCreate();
            _levelUiController = Object.FindObjectOfType<LevelUiController>();
        }

        protected override void OnUpdate()
        {
            if (_levelUiController == null)
            {
                _levelUiController = Object.FindObjectOfType<LevelUiController>();
            }
            
            Entities.ForEach((Entity entity, ref ShowWindowData showWindowData) =>
            {
                if (_levelUiController != null)
                {
                    _levelUiController.ShowWindow(showWindowData.WindowType);
                }

                PostUpdateCommands.DestroyEntity(entity);
            });
        }
    }
}
