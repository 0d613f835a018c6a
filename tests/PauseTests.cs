using UnityEngine;
using Xunit;

public class PauseTests : GameTest
{
    [Fact]
    public void EscapePausesAndResumesButNotInDialogue()
    {
        Host.Press(KeyCode.Space);
        Host.Wait(1);
        Assert.Equal(GameState.Dialogue, Game.CurrentGameState);
        Host.Press(KeyCode.Escape);
        Assert.Equal(GameState.Dialogue, Game.CurrentGameState);
        Assert.Equal(0, Game.UIManager.CountActivePanels());

        Host.Wait(1);
        for (int line = 0; line < 3; line++)
        {
            Host.Press(KeyCode.Return);
            Host.Wait(2);
        }
        Host.Press(KeyCode.Escape);
        Assert.Equal(GameState.Paused, Game.CurrentGameState);
        Assert.NotNull(Host.Find("PauseMenu"));
        Assert.False(Find<PlayerController>("Player").enabled);
        Assert.False(Find<EnemyAI>("Enemy").enabled);
        Assert.Null(Host.Find("DialogueDirector"));

        Host.Press(KeyCode.Escape);
        Host.Wait(0.1f);
        Assert.Equal(GameState.Gameplay, Game.CurrentGameState);
        Assert.Null(Host.Find("PauseMenu"));
        Assert.True(Find<PlayerController>("Player").enabled);
    }
}
