/*
 * Checks the title scene: the credits panel fades in and out, the menu buttons play sounds, open a
 * link, request quit, and Space loads the level only while the credits are closed. It also checks
 * the corner radii that the procedural image modifiers compute for a 100 by 60 rect.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TitleTests : GameTest
{
    public TitleTests()
    {
        // The menu buttons add their listeners in Start.
        Host.Frame();
        // Discards sounds recorded during that first frame.
        Played();
    }

    [Fact]
    public void CreditsFadeInAndOutAndTheMenuButtonsAct()
    {
        Host.Event("click", "Credits");
        var credits = Find<CanvasGroup>("CreditsPanel");
        // Opening the credits tells the press-space indicator that a panel is open.
        Assert.True(Find<SpaceIndicator>("PressSpace").isPanelOpen);
        Host.Wait(0.3f);
        Assert.Equal(1, credits.alpha);

        Host.Event("click", "CloseCredits");
        Assert.False(Find<SpaceIndicator>("PressSpace").isPanelOpen);
        // Closing fades the panel out first, so it stays active until the 0.3 s fade has passed.
        Assert.True(credits.gameObject.activeSelf);
        Host.Wait(0.3f);
        Assert.False(credits.gameObject.activeSelf);

        // Opening the link is printed to the console, so it is checked through the captured
        // output.
        Assert.Contains("OpenURL https://studio.example/", Output(() => Host.Event("click", "Website")));
        Host.Event("click", "Exit");
        Assert.True(Host.QuitRequested);
        // Each of the four clicks played one sound.
        Assert.Equal(new[] { "click", "click", "click", "click" }, Played());
    }

    [Fact]
    public void HoveringAMenuButtonPlaysHover()
    {
        Host.Event("hover", "Website");
        Assert.Equal(new[] { "hover" }, Played());
    }

    [Fact]
    public void SpaceLoadsTheLevelUnlessCreditsAreOpen()
    {
        Host.Event("click", "Credits");
        Host.Press(KeyCode.Space);
        // While the credits are open, Space does not load the level.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        Host.Event("click", "CloseCredits");
        Host.Press(KeyCode.Space);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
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
        // The round modifier uses half of the shorter side: 60 / 2 = 30.
        Assert.Equal(new Vector4(30, 30, 30, 30), Find<RoundModifier>("RoundModifier").CalculateRadius(rect));

        free.Radius = new Vector4(1, 2, 3, 4);
        // Setting a new radius marks the image's vertices for a rebuild.
        Assert.True(Find<Image>("FreeModifier").verticesDirty);
        Assert.True(EmptySprite.IsEmptySprite(Resources.Load<Sprite>("procedural_ui_image_default_sprite")));
    }

    [Fact]
    public void OnlyOneEdgeRoundsTheTwoCornersOfItsSide()
    {
        var edge = Find<OnlyOneEdgeModifier>("OnlyOneEdgeModifier");
        // Sets the side and returns the radii it gives for a 100 by 60 rect.
        Vector4 Radius(OnlyOneEdgeModifier.ProceduralImageEdge side)
        {
            edge.Side = side;
            return edge.CalculateRadius(new Rect(0, 0, 100, 60));
        }
        // The pairs show that x, y, z and w run clockwise from the top-left corner, and the chosen
        // side's two corners get radius 10.
        Assert.Equal(new Vector4(10, 10, 0, 0), Radius(OnlyOneEdgeModifier.ProceduralImageEdge.Top));
        Assert.Equal(new Vector4(0, 10, 10, 0), Radius(OnlyOneEdgeModifier.ProceduralImageEdge.Right));
        Assert.Equal(new Vector4(0, 0, 10, 10), Radius(OnlyOneEdgeModifier.ProceduralImageEdge.Bottom));
        Assert.Equal(new Vector4(10, 0, 0, 10), Radius(OnlyOneEdgeModifier.ProceduralImageEdge.Left));
    }
}
