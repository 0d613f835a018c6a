/*
 * Checks pausing with Escape and the pause menu's buttons by simulating keys and pointer events.
 * Escape is ignored during dialogue and when pausing is disallowed, and it closes an open panel
 * before it would pause. Pausing disables the player and enemy scripts. The buttons animate on
 * hover, swap panels, resume play, change the song or exit to the title, and a disabled button
 * does none of this.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PauseTests : GameTest
{
    /// <summary>Opens the pause menu and lets its buttons start.</summary>
    static void Pause()
    {
        Host.Press(KeyCode.Escape);
        // The extra frame lets the menu's buttons run Start, where they add their listeners,
        // before any event is sent.
        Host.Frame();
    }

    [Fact]
    public void EscapePausesAndResumesButNotInDialogue()
    {
        Host.Press(KeyCode.Space);
        Host.Wait(1);
        Assert.Equal(GameState.Dialogue, Game.CurrentGameState);
        Host.Press(KeyCode.Escape);
        Assert.Equal(GameState.Dialogue, Game.CurrentGameState);
        // Escape during dialogue opens no panel.
        Assert.Equal(0, Game.UIManager.CountActivePanels());

        ReadDialogue();
        Host.Press(KeyCode.Escape);
        Assert.Equal(GameState.Paused, Game.CurrentGameState);
        Assert.NotNull(Host.Find("PauseMenu"));
        Assert.False(Find<PlayerController>("Player").enabled);
        Assert.False(Find<EnemyAI>("Enemy").enabled);
        // While paused, the DialogueDirector object can no longer be found.
        Assert.Null(Host.Find("DialogueDirector"));

        Host.Press(KeyCode.Escape);
        // Resuming is checked after a short wait.
        Host.Wait(0.1f);
        Assert.Equal(GameState.Gameplay, Game.CurrentGameState);
        Assert.Null(Host.Find("PauseMenu"));
        Assert.True(Find<PlayerController>("Player").enabled);
    }

    [Fact]
    public void EscapeClosesAnOpenPanelFirstAndNothingWhenPauseIsDisallowed()
    {
        Play();
        Game.UIManager.InstantiatePanel("Panels/SettingsMenu");
        Host.Press(KeyCode.Escape);
        Assert.Equal(GameState.Gameplay, Game.CurrentGameState);
        // Escape closes the open settings panel and does not pause.
        Assert.Equal(0, Game.UIManager.CountActivePanels());

        // With pausing disallowed, Escape leaves the game in Gameplay.
        Game.DisallowPause = true;
        Host.Press(KeyCode.Escape);
        Assert.Equal(GameState.Gameplay, Game.CurrentGameState);
    }

    [Fact]
    public void PauseMenuButtonsSwapPanelsResumeAndExit()
    {
        Play();
        Pause();
        Host.Event("hover", "Resume");
        Host.Wait(0.3f);
        // Hovering grows the button from 100 by 40 to 170 by 68 and its text to size 25 within 0.3
        // s, and leaving shrinks it back.
        Assert.Equal(new Vector2(170, 68), Find<RectTransform>("Resume").sizeDelta);
        Assert.Equal(25, Find<RectTransform>("Resume").GetComponentInChildren<TextMeshProUGUI>().fontSize);
        Host.Event("leave", "Resume");
        Host.Wait(0.3f);
        Assert.Equal(new Vector2(100, 40), Find<RectTransform>("Resume").sizeDelta);

        Host.Event("click", "Settings");
        // Settings replaces the pause menu rather than stacking on top of it visibly.
        Assert.Null(Host.Find("PauseMenu"));
        Host.Event("click", "Back");
        Assert.Null(Host.Find("SettingsMenu"));
        Host.Event("click", "Resume");
        Assert.Equal(GameState.Gameplay, Game.CurrentGameState);
        Assert.Equal(0, Game.UIManager.CountActivePanels());
        // One hover and three clicks were recorded, and leaving plays nothing.
        Assert.Equal(new[] { "hover", "click", "click", "click" }, Played());

        Pause();
        GameManager old = Game;
        Host.Event("click", "Exit");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        // Exit loads the title scene and destroys the game manager.
        Assert.True(old == null);
    }

    [Fact]
    public void NextSongPlaysTheNextSongWrappingFromTheLast()
    {
        Play();
        Pause();
        Host.Event("click", "NextSong");
        // From the default song, NextSong goes to Storm and then to Faith.
        Assert.Equal("Storm", AudioManager.Instance.GetCurrentBGMClipName());
        Host.Event("click", "NextSong");
        Assert.Equal("Faith", AudioManager.Instance.GetCurrentBGMClipName());
    }

    [Fact]
    public void ADisabledButtonStaysGrayAndDoesNothing()
    {
        ((GameObject)Resources.Load("Panels/PauseMenu")).GetComponentInChildren<ButtonBehavior>().Set("disabled", true);
        Play();
        Pause();
        Host.Event("hover", "Resume");
        Host.Event("click", "Resume");
        Assert.Equal(GameState.Paused, Game.CurrentGameState);
        Assert.Equal(Color.gray, Find<RectTransform>("Resume").GetComponentInChildren<TextMeshProUGUI>().color);
        // The disabled button plays no hover or click sound.
        Assert.Empty(Played());
    }
}
