using FarmFrenzy.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Tests
{
    public class UiElementTests
    {
        [Fact]
        public void ScaleElementShowsOverFramesAndHides()
        {
            var go = new GameObject("Window", typeof(RectTransform));
            var element = go.AddComponent<GameUiElement>()
                .Set("_animationTime", 0.3f)
                .Set("_animationType", GameUiElementAnimation.Scale);
            go.SetActive(false);

            element.Show();
            Assert.True(go.activeSelf);
            Assert.False(element.Shown);
            for (var i = 0; i < 20 && !element.Shown; i++) PlayerLoop.RunFrame(0.1f);
            Assert.True(element.Shown);
            Assert.Equal(Vector3.one, go.transform.localScale);

            element.Hide();
            Assert.True(go.activeSelf);
            for (var i = 0; i < 20 && go.activeSelf; i++) PlayerLoop.RunFrame(0.1f);
            Assert.False(go.activeSelf);
            Assert.False(element.Shown);
            Assert.Equal(Vector3.zero, go.transform.localScale);

            Object.Destroy(go);
            PlayerLoop.RunFrame(0.1f);
        }

        [Fact]
        public void EscapeKeyClicksTheEscapeButtonOnce()
        {
            var go = new GameObject("Back", typeof(RectTransform), typeof(Image), typeof(Button), typeof(EscapeButton));
            var clicks = 0;
            go.GetComponent<Button>().onClick.AddListener(() => clicks++);

            Input.PressKey(KeyCode.Escape);
            for (var i = 0; i < 4; i++) PlayerLoop.RunFrame(0.1f);
            Input.PressKey(KeyCode.Escape);
            for (var i = 0; i < 4; i++) PlayerLoop.RunFrame(0.1f);

            Assert.Equal(1, clicks);
            Object.Destroy(go);
            PlayerLoop.RunFrame(0.1f);
        }
    }
}
