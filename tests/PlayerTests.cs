/*
 * Checks the player's movement, facing, idle camera and blinking, the return to the spawn point
 * after falling, bullet use, the health display and death. Movement is simulated by holding a
 * horizontal direction for a set number of seconds. Death sends the game back to the title, and
 * the next run starts with full health.
 */
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void PlayerRunsAndTurnsThenIdlesWithTheIdleCamera()
    {
        Play();
        Transform player = Game.Player;
        // Holding left for one second from the spawn at x 0 ends between x -3 and -2, at a speed
        // just under 3.
        Host.Hold(-1, 1);
        Assert.InRange(player.position.x, -3, -2);
        Assert.InRange(player.GetComponent<Rigidbody>().velocity.magnitude, 2.9f, 3);
        Assert.Equal(-1, player.forward.x, 2);
        Host.Frame();
        Host.Hold(1, 0.5f);
        // Half a second of holding right is enough to turn the player fully to face +x.
        Assert.Equal(1, player.forward.x, 2);

        bool blinked = false;
        // Eight seconds of frames at 60 a second without input, long enough for the idle behaviour
        // and at least one blink.
        for (int frame = 0; frame < 8 * 60; frame++)
        {
            Host.Frame();
            blinked |= Host.Find("EyeHalfClosed") != null;
        }
        Assert.True(blinked);
        Assert.True(Find<CinemachineVirtualCamera>("IdleCamera").enabled);
        Assert.False(Find<CinemachineVirtualCamera>("GameCamera").enabled);
        // The game camera keeps a field of view of 30 while the idle camera is the active one.
        Assert.Equal(30, Find<CinemachineVirtualCamera>("GameCamera").m_Lens.FieldOfView);
        Assert.Contains("idle", player.GetComponent<Animator>().triggers);
        // When idle, the player turns to face -z.
        Assert.Equal(-1, player.forward.z, 2);

        Host.Hold(1, 0.1f);
        // Any movement switches back to the game camera.
        Assert.True(Find<CinemachineVirtualCamera>("GameCamera").enabled);
    }

    [Fact]
    public void FallingOutPutsThePlayerBackAtTheSpawn()
    {
        Play();
        // At y -6 the player is below the level. Within 0.6 s the player is placed exactly at the
        // spawn point (0, 1, 4).
        Game.Player.position = new Vector3(0, -6, 4);
        Host.Wait(0.6f);
        Assert.Equal(new Vector3(0, 1, 4), Game.Player.position);
        // One teleport: walking away at once is not pulled back.
        Host.Hold(1, 0.6f);
        Assert.True(Game.Player.position.x > 1);
    }

    [Fact]
    public void EachXPressUsesOneBullet()
    {
        Play();
        // The player starts the level with 5 bullets.
        Assert.Equal(5, Game.PlayerData.CurrentBullets);
        Host.Press(KeyCode.X);
        Assert.Equal(4, Game.PlayerData.CurrentBullets);
    }

    [Fact]
    public void HealthBarAndTextFollowDamageWithAPulse()
    {
        Play();
        Find<PlayerCombat>("Player").TakeDamage(100);
        Host.Frame();
        Assert.Equal(1100, Find<Slider>("PlayerHealthBar").value);
        var text = Find<TextMeshProUGUI>("PlayerHealthText");
        // The text shows the current health over the maximum on two lines.
        Assert.Equal("1100\n/ 1200", text.text);
        // Right after a hit the font shrinks to between 8 and 13, and 0.3 s later it is back at
        // 14.
        Assert.InRange(text.fontSize, 8, 13);
        Host.Wait(0.3f);
        Assert.Equal(14, text.fontSize);
    }

    [Fact]
    public void DeathReturnsToTheTitleAndTheNextPlayStartsFresh()
    {
        Play();
        Find<PlayerCombat>("Player").TakeDamage(5000);
        // Damage beyond the remaining health leaves it at 0.
        Assert.Equal(0, Game.PlayerData.CurrentHealth);
        Host.Frame();
        // Dying switches the game to AnimationsOnly, which plays the death animation.
        Assert.Equal(GameState.AnimationsOnly, Game.CurrentGameState);
        Assert.Contains("die", Game.Player.GetComponent<Animator>().triggers);
        Assert.Contains("player_die", Played());

        // Four seconds after dying the title scene is active again.
        Host.Wait(4);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Play();
        Host.Wait(2);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(GameState.Gameplay, Game.CurrentGameState);
        // The next run starts with the full 1200 health.
        Assert.Equal(1200, Game.PlayerData.CurrentHealth);
    }
}
