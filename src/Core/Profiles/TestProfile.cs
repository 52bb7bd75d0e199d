/*
 * Asset holding the profile that ProfileProvider uses in the editor when the active name is Test.
 */
using UnityEngine;

namespace FarmFrenzy.Core.Profiles
{
    [CreateAssetMenu(fileName = "TestProfile", menuName = "FarmFrenzy/TestProfile")]
    public class TestProfile : ScriptableObject
    {
        [SerializeField] private Profile _profile;
        public Profile Profile => _profile;
    }
}
