/*
 * Asset holding the template profile for new players, which also stands in when no profile is
 * loaded, plus the custom cursor texture.
 */
using UnityEngine;

namespace FarmFrenzy.Core.Profiles
{
    [CreateAssetMenu(fileName = "StartProfile", menuName = "FarmFrenzy/StartProfile")]
    public class StartProfile: ScriptableObject
    {
        [SerializeField] private Texture2D _cursorTexture;
        [SerializeField] private Profile _profile;

        public Texture2D CursorTexture => _cursorTexture;
        public Profile Profile => _profile;
    }
}
