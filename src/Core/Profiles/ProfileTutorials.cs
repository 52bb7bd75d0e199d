/*
 * Per-profile tutorial progress: one integer step per tutorial, read and written by tutorial key.
 */
using System;
using FarmFrenzy.Tutorial;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Core.Profiles
{
    [Serializable]
    public class ProfileTutorials
    {
        [SerializeField] private EnumedArray<int, TutorialSteps> _steps;

        public int GetStep(TutorialSteps step)
        {
            return _steps.GetValue(step);
        }

        public void SetStep(TutorialSteps step, int value)
        {
            _steps.SetValue(step, value);
        }
    }
}
