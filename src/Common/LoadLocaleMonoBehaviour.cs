/*
 * A MonoBehaviour with no members, so only its type on a GameObject carries anything.
 */
using UnityEngine;

namespace FarmFrenzy.Common
{
    public class LoadLocaleMonoBehaviour : MonoBehaviour
    {
    }
}
