/*
 * Checks the game, audio and UI managers through their public calls. It covers the end-of-level
 * flow back to the title, the background music that alternates between two sources, sound-effect
 * pitch and volumes, the panel and overlay stacks with their transition lock, and state-change
 * events. Both managers are reached through their static instances.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ManagerTests : GameTest
{
    [Fact]
    public void DefeatingTheEnemyShowsTheLastDialogueThenReturnsToTheTitleOnce()
    {
        Play();
        // 800 damage is enough to kill the enemy.
        Find<EnemyAI>("Enemy").TakeHit(800);
        Host.Wait(3.5f);
        Assert.Equal(GameState.Dialogue, Game.CurrentGameState);
        Assert.Equal("The pier is clear. Well done.", Find<TMPro.TextMeshProUGUI>("DialogueText").text);

        // Discards earlier sounds so that only clicks made from here on are counted.
        Played();
        ReadDialogue();
        Host.Wait(0.5f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        // Exactly one click is recorded on the way back to the title.
        Assert.Equal(new[] { "click" }, Played().Where(n => n == "click"));

        // A second run after returning to the title loads the level again and reaches Gameplay.
        Play();
        Host.Wait(2);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(GameState.Gameplay, Game.CurrentGameState);
    }

    [Fact]
    public void EachLoopOfTheSongIsQueuedOnTheOtherSourceASecondBeforeItEnds()
    {
        AudioSource first = Find<AudioSource>("BGM A"), second = Find<AudioSource>("BGM B");
        Host.Frame();
        // The song's loops are 10 s long, judging by the scheduled times of 10 and 20 below.
        Assert.Equal("Daily_Life", first.clip.name);
        Assert.True(first.isPlaying);
        Assert.False(AudioManager.Instance.ShouldEnququeBGM());
        Host.Wait(8.9f);
        Assert.False(second.isPlaying);
        // At 8.9 s the song is within a second of its end, so queueing is due but the second
        // source has not started yet.
        Assert.True(AudioManager.Instance.ShouldEnququeBGM());
        Host.Wait(0.2f);
        Assert.True(second.isPlaying);
        Assert.Equal("Daily_Life", second.clip.name);
        // By 9.1 s the next loop is queued on the other source to start at 10 s, the end of the
        // first loop.
        Assert.Equal(10, second.scheduledTime, 1);
        Host.Wait(10);
        // The sources keep alternating: the third loop is back on the first source at 20 s.
        Assert.Equal(20, first.scheduledTime, 1);

        AudioManager.Instance.StopBGM();
        Assert.False(first.isPlaying || second.isPlaying);
        Host.Wait(11);
        // After StopBGM no queued loop starts up again, even well past the next loop point.
        Assert.False(first.isPlaying || second.isPlaying);
        AudioManager.Instance.PlayBGM("Storm");
        Assert.Equal("Storm", AudioManager.Instance.GetCurrentBGMClipName());
    }

    [Fact]
    public void SoundEffectsResetThePitchAndVolumesApplyToTheirSources()
    {
        AudioManager audio = AudioManager.Instance;
        audio.PlaySFX(GlobalConfig.SFX.hover, 1.2f);
        Assert.Equal(1.2f, Find<AudioSource>("SFX").pitch);
        audio.PlaySFX(GlobalConfig.SFX.click);
        // A call without a pitch resets it to 1 instead of keeping 1.2.
        Assert.Equal(1, Find<AudioSource>("SFX").pitch);
        Assert.Equal(new[] { "hover", "click" }, Played());

        audio.SetBGMVolume(0.5f);
        audio.SetSFXVolume(0.25f);
        // The music volume is applied to both music sources, including the second one.
        Assert.Equal(0.5f, Find<AudioSource>("BGM B").volume);
        Assert.Equal((0.5f, 0.25f), (audio.GetBGMVolume(), audio.GetSFXVolume()));
    }

    [Fact]
    public void OpeningAPanelHidesTheOneBelowAndClosingShowsItAgain()
    {
        Play();
        UIManager ui = Game.UIManager;
        ui.InstantiatePanel("Panels/PauseMenu");
        GameObject below = Host.Find("PauseMenu");
        ui.InstantiatePanel("Panels/SettingsMenu");
        // Opening a panel deactivates the one below it, which still counts as part of the stack.
        Assert.False(below.activeSelf);
        Assert.Equal(2, ui.CountActivePanels());
        ui.ClosePanel();
        Host.Frame();
        // Closing the top panel removes it, and on the next frame the panel below is active again.
        Assert.True(below.activeSelf);
        Assert.Null(Host.Find("SettingsMenu"));

        ui.InstantiateOverlay("Panels/PauseMenu");
        // The overlay is found through the OverlayCanvas, because the name PauseMenu alone would
        // not single it out.
        GameObject overlay = Host.Find("OverlayCanvas").GetComponentInChildren<UIPanelComponent>().gameObject;
        ui.InstantiateOverlay("Panels/SettingsMenu");
        ui.CloseOverlay();
        Host.Frame();
        Assert.True(overlay.activeSelf);
        Assert.Null(Host.Find("SettingsMenu"));
    }

    [Fact]
    public void RequestsAreDroppedWhileTheUIIsTransitioning()
    {
        Play();
        UIManager ui = Game.UIManager;
        ui.InstantiatePanel("Panels/PauseMenu");
        // While the transition flag is set, both opening and closing requests are dropped.
        ui.ToggleUITransition(true);
        ui.InstantiatePanel("Panels/SettingsMenu");
        ui.ClosePanel();
        Assert.Equal(1, ui.CountActivePanels());
        ui.ToggleUITransition(false);
        ui.ClosePanel();
        Assert.Equal(0, ui.CountActivePanels());
    }

    [Fact]
    public void GameStateChangesRaiseTheEventOnceAndTemporaryStatesRestore()
    {
        Play();
        var heard = new System.Collections.Generic.List<GameState>();
        Game.OnGameStateChanged += heard.Add;
        // The game is already in Gameplay after Play, so this raises no event.
        Game.SetGameState(GameState.Gameplay);
        Game.SetGameState(GameState.Menu);
        // Setting the same state twice raises the event only once.
        Game.SetGameState(GameState.Menu);
        Game.SetGameStateTemporary(GameState.AnimationsOnly, 1);
        // The temporary state lasts one second and then the previous state, Menu, comes back.
        Host.Wait(1.1f);
        Assert.Equal(new[] { GameState.Menu, GameState.AnimationsOnly, GameState.Menu }, heard);

        Transform player = Game.Player;
        // Passing a transform that is not the player leaves the player set.
        Game.UnsetPlayer(Host.Find("Ground").transform);
        Assert.Equal(player, Game.Player);
        Game.UnsetPlayer(player);
        Assert.Null(Game.Player);
        Assert.Equal(1, Game.CountEnemies());

        GameManager old = Game;
        old.Replay();
        Host.Frame();
        // Unity's equality operator treats a destroyed object as null, so this shows Replay
        // destroyed the old manager.
        Assert.True(old == null);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }
}
