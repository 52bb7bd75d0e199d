/*
 * Shows completed achievements as pop-ups, one at a time. Each completion from the tracker is
 * queued. An entry stays at the head of the queue while it is on screen: the window shows it,
 * plays a sound once the show finishes, waits two seconds, hides, and only then dequeues it and
 * moves on to the next one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FarmFrenzy.Common;
using FarmFrenzy.Core.Achievements;
using FarmFrenzy.UI;
using GameOn.EnumedArray;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.MetaMap.Main
{
    public class AchievementsWindow : GameUiElement
    {
        [Inject] private AchievementsTracker _achievementsTracker;
        [Inject] private AchievementsIcons _achievementsIcons;

        [SerializeField] private AudioSource _audioSource;
        [SerializeField] private Image _image;

        private Queue<Tuple<Achievement, AchievementGrade>> _queue;

        private void Awake()
        {
            _queue = new Queue<Tuple<Achievement, AchievementGrade>>();
            
            Hide(true);
            
            // Paired with the unsubscribe in OnDestroy, so the tracker stops calling into this
            // window after it is destroyed.
            _achievementsTracker.AchievementComplete += AchievementComplete;
        }

        private void OnDestroy()
        {
            _achievementsTracker.AchievementComplete -= AchievementComplete;
        }

        private void AchievementComplete(Achievement achievement, AchievementGrade achievementGrade)
        {
            _queue.Enqueue(new Tuple<Achievement, AchievementGrade>(achievement, achievementGrade));

            // A count of 1 means nothing was on screen, because a displayed entry stays queued;
            // otherwise the hide callback reaches the new entry later.
            if (_queue.Count == 1)
            {
                ShowNextAchievement();
            }
        }

        private void ShowNextAchievement()
        {
            var (achievement, achievementGrade) = _queue.Peek();
            
            _image.sprite = _achievementsIcons.GetIcon(achievement, achievementGrade);
            Show(false, () =>
            {
                _audioSource.Play();
                StartCoroutine(DelayedHide());
            });
        }

        private IEnumerator DelayedHide()
        {
            yield return new WaitForSeconds(2f);
            Hide(false, () =>
            {
                // Dequeuing only after the hide completes keeps the count test in
                // AchievementComplete correct during the whole display.
                _queue.Dequeue();
                if (_queue.Count > 0)
                {
                    ShowNextAchievement();
                }
            });
        }
    }
}
