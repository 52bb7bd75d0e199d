/*
 * Plain data object that tutorial steps fill and hand to TutorialWindow.Instance.Show to describe
 * one hint: its text key, arrow, target image or entity, offset and delay.
 */
using Unity.Entities;
using UnityEngine;
using UnityEngine.UI;

namespace FarmFrenzy.Tutorial
{
    public class TutorialDescription
    {
        public string Text;
        public ArrowType ArrowType;
        public Image TutorialButtonImage;
        public Entity TutorialEntity;
        public Vector3 TutorialEntityPosition;
        public Vector3 Offset;
        public bool IgnoreButton;
        public float Delay;
        public bool Right;
        public bool MetaIgnoreWindow;
    }
}
