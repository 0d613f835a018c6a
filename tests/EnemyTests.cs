/*
 * Checks the enemy's health and death, its chase and punch behaviour, its footstep sounds and its
 * range gizmos. Tests move the player onto or near the enemy and advance time. Sound checks count
 * the names recorded since the previous Played call.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : GameTest
{
    /// <summary>
    /// The enemy is looked up by name on every use, so this is only valid while the object exists.
    /// </summary>
    static EnemyAI Enemy => Find<EnemyAI>("Enemy");

    static int Count(string[] played, string name) => played.Count(n => n == name);

    /// <summary>Presses Z away from the enemy, then puts the player on it.</summary>
    static void Punch()
    {
        // Z is pressed ten units away, so the swing starts without touching the enemy. Moving onto
        // it for one frame then lands the hit.
        Game.Player.position = Enemy.transform.position + new Vector3(-10, 0, 0);
        Host.Press(KeyCode.Z);
        Game.Player.position = Enemy.transform.position;
        Host.Frame();
    }

    [Fact]
    public void MeleeHitsTakeHealthUntilTheEnemyDies()
    {
        Play();
        Host.Press(KeyCode.Z);
        Assert.True(Game.Player.GetComponent<Animator>().GetBool("attackMelee"));
        Game.Player.position = Enemy.transform.position;
        Host.Frame();
        // One punch takes the health to 720.
        Assert.Equal(720, Enemy.currentHealth);
        Assert.Contains("hit", Enemy.GetComponent<Animator>().triggers);
        Host.Wait(0.3f);
        // The bar eases toward the new health over about 0.3 s, and the value is compared to one
        // decimal place.
        Assert.Equal(720, Find<Slider>("EnemyHealthBar").value, 1);

        for (int hit = 0; hit < 9; hit++) Punch();
        // Nine more punches take 720 to exactly 0, which is 80 per hit if every punch is equal.
        Assert.Equal(0, Enemy.currentHealth);
        Host.Frame();
        Assert.Contains("die", Enemy.GetComponent<Animator>().triggers);
        string[] played = Played();
        Assert.Contains("enemy_die", played);
        // Across all ten presses the swing sound was recorded only once.
        Assert.Equal(1, Count(played, "player_swing"));
        Host.Wait(2);
        // Two seconds after dying the enemy object is gone.
        Assert.Null(Host.Find("Enemy"));
        Assert.False(Game.Player.GetComponent<Animator>().GetBool("attackMelee"));
    }

    [Fact]
    public void EnemyChasesWithinSightAndPunchesInReachWithACooldown()
    {
        Play();
        Vector3 start = Enemy.transform.position;
        // At 4.5 units the player is inside the enemy's 5-unit sight but outside its 1.5-unit
        // reach, so the enemy walks toward the player.
        Game.Player.position = start + new Vector3(-4.5f, 0, 0);
        Host.Wait(0.5f);
        // Moving more than 0.9 units in 0.5 s means the enemy chases at over 1.8 units a second.
        Assert.True(Enemy.transform.position.x < start.x - 0.9f);
        Assert.Equal(1200, Game.PlayerData.CurrentHealth);

        Host.Wait(1.4f);
        string[] played = Played();
        Assert.Equal(1, Count(played, "enemy_punch"));
        Assert.Equal(1, Count(played, "player_hit"));
        // A single enemy punch costs 20 health, taking 1200 to 1180.
        Assert.Equal(1180, Game.PlayerData.CurrentHealth);
        Assert.Contains("hit", Game.Player.GetComponent<Animator>().triggers);
        Assert.Contains("attack", Enemy.GetComponent<Animator>().triggers);

        Host.Wait(1.5f);
        // The next 1.5 s hold exactly one more punch, so punches are spaced by a cooldown rather
        // than landing every frame.
        Assert.Equal(1, Count(Played(), "enemy_punch"));
        Assert.Equal(1160, Game.PlayerData.CurrentHealth);
    }

    [Fact]
    public void AMovingEnemyPlaysStepsAndAStandingOneDoesNot()
    {
        Play();
        Host.Wait(3);
        Assert.Contains(Played(), n => n.StartsWith("step"));

        // At one unit the player is within reach, so the enemy stands still instead of walking.
        Game.Player.position = Enemy.transform.position + new Vector3(-1, 0, 0);
        Host.Wait(0.1f);
        // Discards the sounds from the frames before the enemy stopped.
        Played();
        Host.Wait(1);
        Assert.DoesNotContain(Played(), n => n.StartsWith("step"));
    }

    [Fact]
    public void HealthStopsAtZeroAndTheBarFadesOut()
    {
        Play();
        // 900 is more than the enemy's health, and the result stops at 0 instead of going
        // negative.
        Enemy.TakeHit(900);
        Assert.Equal(0, Enemy.currentHealth);
        Host.Wait(0.3f);
        Assert.Equal(0, Find<CanvasGroup>("EnemyHealthBar").alpha);
    }

    [Fact]
    public void GizmosShowAttackAndSightRanges()
    {
        Play();
        // Gizmo drawing goes to the console, so the captured text lists each sphere's radius and
        // colour.
        string drawn = Output(() => Host.DrawGizmos("Enemy"));
        Assert.Contains("radius 1.5 RGBA(1, 0, 0, 1)", drawn);
        Assert.Contains("radius 5 RGBA(1, 0.92, 0.016, 1)", drawn);
    }
}
