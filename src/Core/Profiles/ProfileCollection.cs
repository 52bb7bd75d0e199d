/*
 * Contents of profiles.collection: the name of the active profile, or null when there is none.
 */
using System;

namespace FarmFrenzy.Core.Profiles
{
    [Serializable]
    public class ProfileCollection
    {
        public string ActiveProfileName;
    }
}
