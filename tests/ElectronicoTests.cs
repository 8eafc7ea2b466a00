/*
 * Plays matches as ClassIngenieroElectronico and checks its kit: the Q grenade, the LeftShift
 * drone, the Fire1 weapon and the Q cooldown counter. Each test starts a fresh match with
 * Play.Match, advances it with Step strings (a key, a number of seconds, or empty), then reads
 * results back from Health, State and objects found in the scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ElectronicoTests
{
    const string Electronico = "ClassIngenieroElectronico";

    [Fact]
    public void AGrenadeTakesAShareOfTheEnemysHealthAndStunsIt()
    {
        Play play = Play.Match(Electronico);
        State enemy = play.Enemy.GetComponent<State>();
        play.Enemy.GetComponent<Health>().TakeDamage(20, play.Local.gameObject);
        play.Face(play.Enemy, 3);
        play.Step("Q");
        play.Step("0.3");
        // The earlier 20 damage leaves 80, and the grenade's share brings that down to 60.
        Assert.Equal(60, play.Enemy.GetComponent<Health>().CurrentHealth);
        Assert.True(enemy.Silenced);
        // A hit leaves one Destroy object living 1.0 s, unlike the 2.2 s of a grenade that bursts
        // on nothing in the next test.
        Assert.Equal(1.0f, Object.FindObjectsOfType<Destroy>().Single().DestroyAfterTime);
        play.Step("2");
        Assert.False(enemy.Silenced);
    }

    [Fact]
    public void AGrenadeBurstsElsewhereAndWaitsForItsCooldown()
    {
        Play play = Play.Match(Electronico);
        play.Step("Q");
        play.Step("0.5");
        Assert.Equal(2.2f, Object.FindObjectsOfType<Destroy>().Single().DestroyAfterTime);
        Assert.Empty(Object.FindObjectsOfType<Grenade>());
        // The throw at 0 s starts an 8 s cooldown, as the counter test shows, so a second Q at 0.5
        // s throws nothing while one at 8.5 s does.
        play.Step("Q");
        Assert.Empty(Object.FindObjectsOfType<Grenade>());
        play.Step("8");
        play.Step("Q");
        Assert.Single(Object.FindObjectsOfType<Grenade>());
    }

    [Fact]
    public void TheDroneHuntsAnEnemyInItsRadiusAndGoesAfterItsTime()
    {
        Play play = Play.Match(Electronico);
        play.Face(play.Enemy, 5);
        play.Step("LeftShift");
        RotationTurret drone = Object.FindObjectsOfType<RotationTurret>().Single();
        rotateturret rotor = Object.FindObjectsOfType<rotateturret>().Single();
        float turned = rotor.transform.rotation.y;
        play.Step("2");
        Assert.Same(play.Enemy, drone.ActualEnemy);
        // A range rather than one value, since the test only needs some drone damage short of 30.
        Assert.InRange(play.Enemy.GetComponent<Health>().CurrentHealth, 70, 90);
        Assert.Contains(Object.FindObjectsOfType<Rigidbody>(), b => b.name == "DroneBullet(Clone)");
        Assert.NotEqual(turned, rotor.transform.rotation.y);
        play.Step("8");
        Assert.Empty(Object.FindObjectsOfType<RotationTurret>());
    }

    [Fact]
    public void TheDroneStopsOnADeadOrFarTargetAndGoesWhenItsOwnerDies()
    {
        Play play = Play.Match(Electronico);
        Health enemy = play.Enemy.GetComponent<Health>();
        play.Face(play.Enemy, 5);
        play.Step("LeftShift");
        play.Step("1");
        enemy.CurrentHealth = 0;
        play.Step("1");
        Assert.Equal(0, enemy.CurrentHealth);
        enemy.CurrentHealth = 50;
        // Moving the enemy 100 units away puts it outside the drone's radius, so its health must
        // stay at 50.
        play.Enemy.transform.position += new Vector3(0, 0, 100);
        play.Step("1");
        Assert.Equal(50, enemy.CurrentHealth);
        play.Local.TakeDamage(100, play.Enemy);
        // One step after the owner dies is enough for the drone to be gone.
        play.Step("");
        Assert.Empty(Object.FindObjectsOfType<RotationTurret>());
    }

    [Fact]
    public void TheWeaponsHitscanIsRaisedByDamagePercentageAndReloads()
    {
        Play play = Play.Match(Electronico);
        Shoot shoot = play.Local.GetComponent<Shoot>();
        play.Face(play.Enemy, 5);
        play.Step("Fire1");
        Assert.Equal(90, play.Enemy.GetComponent<Health>().CurrentHealth);
        // With damagePercentage 10 the 10-point shot becomes 11, taking health from 90 to 79.
        shoot.damagePercentage = 10;
        // Setting counterBullet to 19 makes this the shot that empties the clip, so Bullets reads
        // 0 and the next step's reload shows 20.
        shoot.counterBullet = 19;
        play.Step("0.3");
        play.Step("Fire1");
        Assert.Equal(79, play.Enemy.GetComponent<Health>().CurrentHealth);
        Assert.Equal("0", Play.Find<Text>("Bullets").text);
        play.Step("");
        Assert.Equal("20", Play.Find<Text>("Bullets").text);
    }

    [Fact]
    public void TheQCounterCountsDownFromItsCooldown()
    {
        Play play = Play.Match(Electronico);
        Contador contador = Object.FindObjectsOfType<Contador>().Single();
        play.Step("Q");
        Assert.Equal("8", contador.contadorQ.text);
        Assert.True(contador.contadorQ.enabled && contador.BasketPanelcd.enabled);
        play.Step("1");
        Assert.Equal("7", contador.contadorQ.text);
        play.Step("7");
        Assert.False(contador.contadorQ.enabled || contador.BasketPanelcd.enabled);
    }
}
