// Stand-in for Zenject's MonoInstaller and ScriptableObjectInstaller (Zenject is not served by any registry here).
using UnityEngine;

namespace Zenject
{
    public class MonoInstaller : MonoBehaviour, IInstaller
    {
        [Inject]
        protected DiContainer Container { get; private set; }

        public virtual void InstallBindings()
        {
        }
    }

    public class ScriptableObjectInstaller : ScriptableObject, IInstaller
    {
        [Inject]
        protected DiContainer Container { get; private set; }

        public virtual void InstallBindings()
        {
        }
    }

    public class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller
        where TDerived : ScriptableObjectInstaller<TDerived>
    {
    }
}
