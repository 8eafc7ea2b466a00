/*
 * Plays a hosted match with the ClassIngenieroQuimico kit, feeds input and numeric steps, then
 * checks component fields, UI texts and spawned objects. Every test starts from Play.Match, which
 * first clears the shared RegisterPlayers state, so the tests rely on running one at a time as the
 * assembly attribute sets.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuimicoTests
{
    /// <summary>
    /// Class button name, so Play.Match clicks it to give the local player this kit.
    /// </summary>
    const string Quimico = "ClassIngenieroQuimico";

    [Fact]
    public void Fire1ThrowsAFlaskFromEachHandInTurnCyclingTheArsenal()
    {
        Play play = Play.Match(Quimico);
        ShootFlask shoot = play.Local.GetComponent<ShootFlask>();
        float x = play.Local.transform.position.x;
        play.Step("Fire1");
        // Single() holds because only one flask exists yet; the first lands at a larger x than the
        // thrower, the next at a smaller x.
        Assert.True(Object.FindObjectsOfType<Flask>().Single().transform.position.x > x);
        // After each shot Bullet already names the next flask, so three shots run Flask2, Flask3,
        // then wrap to Flask1.
        Assert.Equal("Flask2", shoot.Bullet.name);
        play.Step("0.5");
        play.Step("Fire1");
        Assert.Contains(Object.FindObjectsOfType<Flask>(), f => f.name == "Flask2(Clone)" && f.transform.position.x < x);
        Assert.Equal("Flask3", shoot.Bullet.name);
        play.Step("0.5");
        play.Step("Fire1");
        Assert.Equal("Flask1", shoot.Bullet.name);
        // Three throws leave the text at 3, counting down from the 6 shown after a reload.
        Assert.Equal("3", Play.Find<Text>("Bullets").text);
    }

    [Fact]
    public void AFlaskHurtsAnEnemyAndBurstsOnTheFloor()
    {
        Play play = Play.Match(Quimico);
        play.Face(play.Enemy, 5);
        play.Step("Fire1");
        play.Step("1");
        // At 5 units the flask hits: the enemy drops to 90 and the same 10 points go into
        // DamageAcumulate.
        Assert.Equal(90, play.Enemy.GetComponent<Health>().CurrentHealth);
        Assert.Equal(10, play.Local.GetComponent<ShootFlask>().DamageAcumulate);
        Destroy burst = Object.FindObjectsOfType<Destroy>().Single();
        // A burst from a hit lives 0.8; at 20 units the flask bursts on the floor instead, lives
        // 1.2 and plays Explosion.
        Assert.Equal(0.8f, burst.DestroyAfterTime);

        play.Face(play.Enemy, 20);
        play.Step("Fire1");
        play.Step("0.5");
        burst = Object.FindObjectsOfType<Destroy>().Single();
        Assert.Equal(1.2f, burst.DestroyAfterTime);
        Assert.Contains(burst.Explosion, burst.GetComponent<AudioSource>().played);
        Assert.Empty(Object.FindObjectsOfType<Flask>());
        play.Step("1.2");
        Assert.Empty(Object.FindObjectsOfType<Destroy>());
    }

    [Fact]
    public void ShotsUseUpTheMagazineAndRReloads()
    {
        Play play = Play.Match(Quimico);
        ShootFlask shoot = play.Local.GetComponent<ShootFlask>();
        play.Step("Fire1");
        play.Step("R");
        // counterBullet counts shots used while the text shows shots left, so R sets them to 0 and
        // 6.
        Assert.Equal(0, shoot.counterBullet);
        Assert.Equal("6", Play.Find<Text>("Bullets").text);
        play.Step("1");
        shoot.counterBullet = 6;
        // With the counter full and rechargeable off, Fire1 spawns nothing; turning it back on
        // lets the next step reset the counter.
        shoot.rechargeable = false;
        play.Step("Fire1");
        Assert.Empty(Object.FindObjectsOfType<Flask>());
        shoot.rechargeable = true;
        play.Step("");
        Assert.Equal(0, shoot.counterBullet);
    }

    [Fact]
    public void QThrowsTheCurrentBuffFlaskThatHealsAnAlly()
    {
        Play play = Play.Match(Quimico, true);
        Health ally = play.Ally.Player.GetComponent<Health>();
        // Half health lets the FlaskA_Q heal be seen reaching 100, after which the component is
        // gone.
        ally.TakeDamage(50, play.Enemy);
        play.Face(ally.gameObject, 5);
        play.Step("Q");
        play.Step("0.6");
        Assert.NotNull(ally.GetComponent<FlaskA_Q>());
        play.Step("3");
        Assert.Equal(100, ally.CurrentHealth, 0);
        Assert.Null(ally.GetComponent<FlaskA_Q>());
    }

    [Fact]
    public void BuffFlasksBAndCEndAfterThreeSeconds()
    {
        Play play = Play.Match(Quimico);
        PlayerMove move = play.Enemy.GetComponent<PlayerMove>();
        Shoot shoot = play.Enemy.GetComponent<Shoot>();
        // Added straight to the enemy, the buffs give speed 7 × 1.5 = 10.5 and damagePercentage
        // 10, both back to base once steps total 3.1.
        play.Enemy.AddComponent<FlaskB_Q>();
        play.Enemy.AddComponent<FlaskC_Q>();
        play.Step("1");
        Assert.Equal(10.5f, move.speed);
        Assert.Equal(10, shoot.damagePercentage);
        play.Step("2.1");
        Assert.Equal(7, move.speed);
        Assert.Equal(0, shoot.damagePercentage);
    }

    [Fact]
    public void EDrinksTheCurrentFlaskThenStartsTheCooldown()
    {
        Play play = Play.Match(Quimico);
        ClassIngenieroQuimico kit = play.Local.GetComponent<ClassIngenieroQuimico>();
        play.Local.TakeDamage(60, play.Enemy);
        play.Step("E");
        Assert.Contains(kit.DrinkFlask, play.Local.GetComponent<AudioSource>().played);
        play.Step("3");
        Assert.Equal(90, play.Local.CurrentHealth, 0);
        // CooldownE stays false through the drink and turns true only after 6 more, so true means
        // ready.
        Assert.False(kit.CooldownE);
        play.Step("6");
        Assert.True(kit.CooldownE);
        play.Local.TakeDamage(50, play.Enemy);
        play.Step("E");
        // Switching flask mid-drink doesn't extend it: after 3.1 health stops rising.
        play.Step("Fire2");
        play.Step("3.1");
        float drunk = play.Local.CurrentHealth;
        play.Step("1");
        Assert.Equal(drunk, play.Local.CurrentHealth);
    }

    [Fact]
    public void DSwitchesFlasksWithTheirColoursEndingTheOldEffect()
    {
        Play play = Play.Match(Quimico);
        ClassIngenieroQuimico kit = play.Local.GetComponent<ClassIngenieroQuimico>();
        PlayerMove move = play.Local.GetComponent<PlayerMove>();
        Assert.Equal(Color.green, kit.ImagenD.color);
        play.Step("Fire2");
        Assert.Equal(1, kit.CurrentFlask);
        Assert.Equal(Color.yellow, kit.ImagenD.color);
        // Yellow's passive adds 10 percent to speed 7, giving 7.7; each Fire2 switch ends the old
        // passive, as red then sets damagePercentage 2 with speed back at 7.
        Assert.Equal(7.7f, move.speed, 3);
        play.Step("2");
        play.Step("Fire2");
        Assert.Equal(Color.red, kit.ImagenD.color);
        Assert.Equal(7, move.speed);
        Assert.Equal(2, play.Local.GetComponent<ShootFlask>().damagePercentage);
        play.Step("2");
        play.Step("Fire2");
        Assert.Equal(0, kit.CurrentFlask);
        Assert.Equal(0, play.Local.GetComponent<ShootFlask>().damagePercentage);
    }

    [Fact]
    public void SIActivatesTheThreeFlasksForItsDuration()
    {
        Play play = Play.Match(Quimico);
        ClassIngenieroQuimico kit = play.Local.GetComponent<ClassIngenieroQuimico>();
        play.Local.TakeDamage(60, play.Enemy);
        play.Step("LeftShift");
        // LeftShift applies all three flask effects at once; they end within the 4 step, then
        // CooldownSI needs 10 more.
        Assert.Equal(10.5f, play.Local.GetComponent<PlayerMove>().speed);
        Assert.Equal(10, play.Local.GetComponent<ShootFlask>().damagePercentage);
        play.Step("4");
        Assert.True(play.Local.CurrentHealth > 80);
        Assert.Equal(7, play.Local.GetComponent<PlayerMove>().speed);
        Assert.Equal(0, play.Local.GetComponent<ShootFlask>().damagePercentage);
        Assert.False(kit.CooldownSI);
        play.Step("10");
        Assert.True(kit.CooldownSI);
    }

    [Fact]
    public void OnlyTheCurrentFlasksPassiveRuns()
    {
        Play play = Play.Match(Quimico);
        play.Local.TakeDamage(50, play.Enemy);
        play.Local.GetComponent<ShootFlask>().DamageAcumulate += 20;
        play.Step("");
        // 52 instead of 50 shows the green passive turning 20 accumulated damage into 2 health; on
        // yellow another 20 heals nothing.
        Assert.Equal(52, play.Local.CurrentHealth);
        Assert.Equal(7, play.Local.GetComponent<PlayerMove>().speed);
        play.Step("Fire2");
        play.Local.GetComponent<ShootFlask>().DamageAcumulate += 20;
        play.Step("");
        Assert.Equal(52, play.Local.CurrentHealth);
        Assert.Equal(7.7f, play.Local.GetComponent<PlayerMove>().speed, 3);
    }

    [Fact]
    public void AbilityCountersCountDownAndSilencedAbilitiesDoNothing()
    {
        Play play = Play.Match(Quimico);
        ClassIngenieroQuimico kit = play.Local.GetComponent<ClassIngenieroQuimico>();
        play.Step("Q");
        play.Step("Fire2");
        Assert.Equal("4", kit.contadorQ.text);
        Assert.True(kit.contadorQ.enabled && kit.PanelCdQ.enabled && kit.contadorD.enabled);
        play.Step("1");
        Assert.Equal("3", kit.contadorQ.text);
        Assert.Equal("1", kit.contadorD.text);
        // One step after Q the counter reads 3 of 4 and the fill sits near three quarters.
        Assert.InRange(kit.PanelCdQ.fillAmount, 0.7f, 0.76f);
        play.Step("3");
        Assert.False(kit.contadorQ.enabled || kit.PanelCdQ.enabled);
        // Stunned, Q is ignored and CooldownQ stays true.
        play.Local.GetComponent<State>().Stun(true, 2);
        play.Step("Q");
        Assert.True(kit.CooldownQ);
    }
}
