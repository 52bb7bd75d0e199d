/*
 * Publishes each enabled config asset as the static Instance for its type; if several are enabled,
 * the one enabled last wins.
 */
using UnityEngine;

namespace FarmFrenzy.Common
{
    public class BaseScriptableConfig<T> : ScriptableObject where T : BaseScriptableConfig<T>
    {
        public static T Instance { get; private set; }

        private void OnEnable()
        {
            Instance = this as T;
        }
    }
}
