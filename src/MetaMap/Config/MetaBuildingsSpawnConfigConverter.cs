/*
 * Component that also runs in edit mode and holds an installer reference plus scene transforms for
 * constructions, buildings and coins; it declares no behaviour of its own.
 */
using UnityEngine;

namespace FarmFrenzy.MetaMap.Config
{
    [ExecuteInEditMode]
    public class MetaBuildingsSpawnConfigConverter : MonoBehaviour
    {
        [SerializeField] private MetaInstaller _metaInstaller;
        
        [SerializeField] private Transform[] _constructions;
        [SerializeField] private Transform[] _buildings;
        [SerializeField] private Transform[] _coins;
    }
}
