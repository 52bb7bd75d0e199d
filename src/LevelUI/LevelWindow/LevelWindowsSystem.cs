using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.LevelUI.LevelWindow
{
    public class LevelWindowsSystem : ComponentSystem
    {
        private LevelUiController _levelWindowManager;

        protected override void OnCreate()
        {
            base.OnCreate();
            _levelWindowManager = Object.FindObjectOfType<LevelUiController>();
        }

        protected override void OnUpdate()
        {
            if (_levelWindowManager == null)
            {
                _levelWindowManager = Object.FindObjectOfType<LevelUiController>();
            }
            
            Entities.ForEach((Entity entity, ref ShowWindowData showWindowData) =>
            {
                if (_levelWindowManager != null)
                {
                    _levelWindowManager.ShowWindow(showWindowData.WindowType);
                }

                PostUpdateCommands.DestroyEntity(entity);
            });
        }
    }
}
