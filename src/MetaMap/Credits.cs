/*
 * Returns from the credits screen to the meta scene through the injected scene preloader.
 */
using FarmFrenzy.Scenes;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.MetaMap
{
    public class Credits : MonoBehaviour
    {
        [Inject] private Preloader _preloader;

        public void Exit()
        {
            _preloader.LoadMetaScene();
        }
    }
}
