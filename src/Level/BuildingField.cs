/*
 * Scene behaviour that keeps an integer index assigned in the Unity inspector.
 */
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Level
{
    public class BuildingField : MonoBehaviour
    {
        [SerializeField]
        private int _index;
        
        private void Awake()
        {
            
        }
    }
}
