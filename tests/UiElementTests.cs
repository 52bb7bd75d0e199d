using FarmFrenzy.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Tests
{
    [Collection(UnityCollection.Name)]
    public class UiElementTests
    {
        [Fact]
        public void EscapeKeyClicksTheEscapeButtonOnce()
        {
            var go = new GameObject("Back", typeof(RectTransform), typeof(Image), typeof(Button), typeof(EscapeButton));
            var clicks = 0;
            go.GetComponent<Button>().onClick.AddListener(() => clicks++);

            Input.PressKey(KeyCode.Escape);
            // Four 0.1 s frames separate the presses, yet the second press must add no click.
            for (var i = 0; i < 4; i++) PlayerLoop.RunFrame(0.1f);
            Input.PressKey(KeyCode.Escape);
            for (var i = 0; i < 4; i++) PlayerLoop.RunFrame(0.1f);

            Assert.Equal(1, clicks);
            Object.Destroy(go);
            // Destroy takes effect at frame end, so a frame runs before the next test shares the
            // scene.
            PlayerLoop.RunFrame(0.1f);
        }

        // Hidden at once after a show, an element runs the hide's callback, not the show's again.
        [Fact]
        public void ImmediateHideRunsItsOwnCallback()
        {
            var root = new GameObject("Root", typeof(RectTransform));
            var element = LevelEnv.Ui<GameUiElement>("Window", root);
            var calls = "";
            element.Show(false, () => calls += "shown ");
            for (var i = 0; i < 4; i++) PlayerLoop.RunFrame(0.1f);
            // No frame runs before the assert, so an immediate hide must call back before
            // returning.
            element.Hide(true, () => calls += "hidden");

            Assert.Equal("shown hidden", calls);
            Object.Destroy(root);
            PlayerLoop.RunFrame(0.1f);
        }
    }
}
