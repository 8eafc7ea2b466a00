/*
 * Plays matches as ClassIngenieroQuimico and checks shared match behaviour: registration and team
 * layers, movement and what blocks it, damage, healing and kills, death, the mid-player wait and
 * respawn, the scoreboard, the pause menu and a few visual components. Each test rebuilds the game
 * through Play.Match and drives it with Step strings and direct calls on Health.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests
{
    const string Quimico = "ClassIngenieroQuimico";

    [Fact]
    public void PlayerSetUpRegistersThePlayerAndIdentifierSetsTeamLayers()
    {
        Play play = Play.Match(Quimico);
        GameObject local = play.Local.gameObject;
        Assert.Same(local, RegisterPlayers.GetPlayer(local.name));
        Assert.Single(Object.FindObjectsOfType<PlayerUI>());
        Assert.Equal(9, local.layer);
        Assert.Equal(8, play.Enemy.layer);
        Assert.True(local.GetComponent<Objects>().Cam.activeSelf);
        Assert.False(play.Enemy.GetComponent<Objects>().Cam.activeSelf);
        Assert.Equal(10, local.GetComponent<Identifier>().GameObjectsForChangeLayer[0].layer);
        // Flipping changeteam takes two steps to move the local player onto the enemy's layer 8.
        local.GetComponent<Identifier>().changeteam = true;
        play.Step("");
        play.Step("");
        Assert.Equal(8, local.layer);
    }

    [Fact]
    public void WMovesTheLocalPlayerButNotWhilePausedOrSilenced()
    {
        Play play = Play.Match(Quimico);
        Vector3 start = play.Local.transform.position;
        play.Step("W 1");
        // One second of W moves about 7 units along z, checked to one decimal place; the later
        // paused and stunned seconds must add nothing.
        Assert.Equal(start.z + 7, play.Local.transform.position.z, 1);
        play.Step("Escape");
        play.Step("W 1");
        play.Step("Escape");
        play.Local.GetComponent<State>().Stun(true, 5);
        play.Step("W 1");
        Assert.Equal(start.z + 7, play.Local.transform.position.z, 1);
    }

    [Fact]
    public void DamageLowersHealthAndBarsAndShowsTheRedIndicatorForTwoSeconds()
    {
        Play play = Play.Match(Quimico);
        Health health = play.Local;
        health.TakeDamage(30, play.Enemy);
        play.Step("");
        Assert.Equal(70, health.CurrentHealth);
        // Both bars scale at 2 units per point of health, so 70 health gives a width of 140.
        Assert.Equal(140, health.PrivateToolHealth.sizeDelta.x);
        Assert.Equal(140, health.PublicToolHealth.sizeDelta.x);
        Assert.Equal(0.3f, health.RedIndicatorDamage[0].color.a, 3);
        Assert.Contains(health.Hurt, health.GetComponent<AudioSource>().played);
        play.Step("2");
        Assert.Equal(0, health.RedIndicatorDamage[0].color.a);
    }

    [Fact]
    public void HealingCapsAtMaxAndDoesNotRaiseTheDead()
    {
        Play play = Play.Match(Quimico);
        Health enemy = play.Enemy.GetComponent<Health>();
        enemy.TakeDamage(10, play.Local.gameObject);
        enemy.HealLife(50);
        // Healing 50 after a 10-point hit stops at the maximum of 100.
        Assert.Equal(100, enemy.CurrentHealth);
        enemy.TakeDamage(100, play.Local.gameObject);
        enemy.HealLife(50);
        // Once dead, healing has no effect and a further hit does not count a second death.
        Assert.Equal(0, enemy.CurrentHealth);
        enemy.TakeDamage(10, play.Local.gameObject);
        Assert.Equal(1, enemy.Deads);
    }

    [Fact]
    public void AKillCountsForKillerAndVictimAndReachesTheTable()
    {
        Play play = Play.Match(Quimico);
        play.Enemy.GetComponent<Health>().TakeDamage(100, play.Local.gameObject);
        play.Step("");
        Assert.Equal(1, play.Local.Kills);
        Assert.Equal(1, play.Enemy.GetComponent<Health>().Deads);
        Assert.Equal(1, RegisterPlayers.serverTableContent.Single(d => d.Islocalplayer).Kills);
    }

    [Fact]
    public void TheDeadLocalPlayerWaitsAsTheMidPlayerAndRespawnsAtACorner()
    {
        Play play = Play.Match(Quimico);
        play.Enemy.GetComponent<Health>().TakeDamage(100, play.Local.gameObject);
        play.Step("");
        play.Local.TakeDamage(100, play.Enemy);
        play.Step("");
        play.Step("");
        // Dying after a kill makes the local player an ActiveCameraPlayerMid whose camera is on
        // and turns over time.
        ActiveCameraPlayerMid mid = Object.FindObjectsOfType<ActiveCameraPlayerMid>().Single(m => m.isLocalPlayer);
        Assert.True(mid.isLocalPlayer);
        Assert.True(mid.Camera.activeSelf);
        Quaternion before = mid.transform.rotation;
        play.Step("1");
        Assert.NotEqual(before.y, mid.transform.rotation.y);
        Assert.Equal(1, RegisterPlayers.serverTableContent.Single(d => d.Islocalplayer).Deads);
        // 4.1 s later the class is back with its kill and death kept, on one of the corner
        // platforms 0, 2, 6 or 8.
        play.Step("4.1");
        Assert.NotNull(play.Local.GetComponent<ShootFlask>());
        Assert.Equal(new[] { 1, 1 }, new[] { play.Local.Kills, play.Local.Deads });
        Assert.Contains(play.Local.transform.position, new[] { 0, 2, 6, 8 }.Select(i => play.Scene.Platforms[i].position));
    }

    [Fact]
    public void TheLeastCrowdedCornerIsChosen()
    {
        Play play = Play.Match(Quimico);
        play.Local.TakeDamage(100, play.Enemy);
        play.Step("");
        play.Step("");
        Spawn spawn = Object.FindObjectsOfType<Spawn>().Single();
        // With RadiusDetection 4 corner 2 is picked first; a copy of the enemy placed there on
        // layer 8 crowds that corner, so corner 6 is chosen instead.
        spawn.RadiusDetection = 4;
        Assert.Same(play.Scene.Platforms[2], spawn.GetOptimusPosition());
        GameObject other = Object.Instantiate(play.Enemy, play.Scene.Platforms[2].position, Quaternion.identity);
        other.layer = 8;
        Assert.Same(play.Scene.Platforms[6], spawn.GetOptimusPosition());
    }

    [Fact]
    public void HoldingTabShowsTheScoreboard()
    {
        // The second argument of Match gives a third player, User3, on team false.
        Play play = Play.Match(Quimico, true);
        play.Enemy.GetComponent<Health>().TakeDamage(100, play.Local.gameObject);
        play.Step("Tab 0.1");
        Assert.Equal("User1", Play.Find<Text>("PlayerFalse1").text);
        Assert.Equal("User3", Play.Find<Text>("PlayerFalse2").text);
        Assert.Equal(Color.green, Play.Find<Text>("PlayerFalse1").color);
        Assert.Equal("User2", Play.Find<Text>("PlayerTrue1").text);
        Assert.Equal("1", Play.Find<Text>("KillsFalse1").text);
        // Team totals add up the kills of each team's players: one kill for false, none for true.
        Assert.Equal("1", Play.Find<Text>("KillsTeamFalse").text);
        Assert.Equal("0", Play.Find<Text>("KillsTeamTrue").text);
        play.Step("");
        // Releasing Tab removes the texts and hides the rows.
        Assert.Null(Play.Find<Text>("PlayerFalse1"));
        Assert.False(play.Local.GetComponent<TableResults>().PlayersFalse[1].activeSelf);
    }

    [Fact]
    public void EscapeTogglesThePauseMenuAndANewPlayerUIStartsUnpaused()
    {
        Play play = Play.Match(Quimico);
        play.Step("Escape");
        Assert.True(PauseMenu.IsOn);
        Assert.NotNull(Play.Find<Text>("Paused"));
        play.Step("Escape");
        Assert.False(PauseMenu.IsOn);
        // The menu is left on before the death; the fresh PlayerUI after respawn must start with
        // IsOn false.
        play.Step("Escape");
        play.Local.TakeDamage(100, play.Enemy);
        play.Step("5.1");
        Assert.False(PauseMenu.IsOn);
    }

    [Fact]
    public void CrosshairSpinnerRagdollAndXRayDoTheirPart()
    {
        Play.ResetGame();
        Scene scene = Scene.Build();
        // A scene with no match yet is enough for the Spinner, which has turned after one frame.
        Engine.Frame();
        Spinner spinner = Object.FindObjectsOfType<Spinner>().Single();
        Engine.Frame();
        Assert.NotEqual(0, spinner.transform.rotation.z);

        Play play = Play.Match(Quimico);
        Camera cam = play.Local.GetComponent<Objects>().Cam.GetComponent<Camera>();
        Assert.Equal("XRay", cam.replacementShader.name);
        Assert.Equal("XRay", cam.replacementTag);
        // The crosshair is 12 pixels wide and centred on a 1920 by 1080 screen: x = (1920 - 12) /
        // 2 = 954, y = (1080 - 12) / 2 = 534.
        Assert.Contains(GUI.drawn, d => d.Key.x == (1920 - 12) / 2 && d.Key.y == (1080 - 12) / 2 && d.Key.width == 12);
        play.Local.TakeDamage(100, play.Enemy);
        play.Step("");
        play.Step("");
        // Death disables the Animator on the DesactivateAnimator object, leaving the body as a
        // ragdoll.
        Assert.False(Object.FindObjectsOfType<DesactivateAnimator>().Single().GetComponent<Animator>().enabled);
    }
}
