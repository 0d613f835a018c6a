using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : GameTest
{
    [Fact]
    public void SpaceLoadsTheLevelUnlessCreditsAreOpen()
    {
        Host.Frame();
        Host.Event("click", "Credits");
        Host.Press(KeyCode.Space);
        Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);

        Host.Event("click", "CloseCredits");
        Host.Press(KeyCode.Space);
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Host.Find("Player"));
    }

    [Fact]
    public void ProceduralImageModifiersGiveCornerRadii()
    {
        var rect = new Rect(0, 0, 100, 60);
        var free = Find<FreeModifier>("FreeModifier");
        // The scene set x to -5 as the Inspector does; OnValidate clamps it.
        Assert.Equal(new Vector4(0, 10, 20, 0), free.CalculateRadius(rect));
        Assert.Equal(new Vector4(12, 12, 12, 12), Find<UniformModifier>("UniformModifier").CalculateRadius(rect));
        Assert.Equal(new Vector4(30, 30, 30, 30), Find<RoundModifier>("RoundModifier").CalculateRadius(rect));
        Assert.Equal(new Vector4(0, 10, 10, 0), Find<OnlyOneEdgeModifier>("OnlyOneEdgeModifier").CalculateRadius(rect));

        free.Radius = new Vector4(1, 2, 3, 4);
        Assert.True(Find<Image>("FreeModifier").verticesDirty);
        Assert.True(EmptySprite.IsEmptySprite(Resources.Load<Sprite>("procedural_ui_image_default_sprite")));
    }
}
