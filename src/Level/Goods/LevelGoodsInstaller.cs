/*
 * A Zenject installer asset that binds its serialized LevelGoodsPrefabs instance, so every
 * injected LevelGoodsPrefabs receives this asset's prefab table.
 */
using Zenject;
using UnityEngine;

namespace FarmFrenzy.Level.Goods
{
    [CreateAssetMenu(fileName = "LevelGoodsInstaller", menuName = "Installers/LevelGoodsInstaller")]
    public class LevelGoodsInstaller : ScriptableObjectInstaller<LevelGoodsInstaller>
    {
        [SerializeField]
        private LevelGoodsPrefabs _levelGoodsPrefabs;
        
        public override void InstallBindings()
        {
            Container.BindInstance(_levelGoodsPrefabs);
        }
    }
}
