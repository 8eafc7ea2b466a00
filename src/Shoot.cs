/*
 * Fires the local player's weapon as a server-side raycast and tracks ammo. Start copies the
 * in-use weapon from ArsenalWeapons.Weapons into its fields, so ArsenalWeapons must already have
 * filled that dictionary. Each frame shootFire checks silence and ammo through charger, then
 * reloads on R or fires on Fire1 once the cadency delay has passed. The Command casts the ray on
 * the server and applies damage through Health.TakeDamage; counterBullet counts shots fired and
 * the label shows what remains.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class Shoot : NetworkBehaviour
{
    protected Animator anim;
    protected Objects objectWeapons;

    public GameObject Bullet;
    public Transform SpawnBullet;
    public Text BulletsText;

    public float cadency;
    public float nextFire;
    public float speedBullet;
    public float damageBullet;
    public int rangeBullet;
    public int numberBullets;
    public int counterBullet;
    public bool rechargeable;

    public int ConfigurationActive;
    public int damagePercentage;
    public float DamageAcumulate;

    RaycastHit hit;

    void Start()
    {
        objectWeapons = GetComponent<Objects>();
        anim = GetComponent<Animator>();
        SearchAndAssignInLibraryWeapon();
    }

    void Update()
    {
        if (isLocalPlayer)
        {
            shootFire(GetComponent<State>().Silenced);
        }
    }

    //Disparo propio del arma: un rayo desde SpawnBullet que resuelve el servidor
    public virtual void shootFire(bool _silenced)
    {
        // charger runs every frame before any key is checked: an empty rechargeable magazine
        // refills here on its own, and an empty one that is not rechargeable blocks both reload
        // and fire.
        if (!_silenced && charger())
        {
            if (Input.GetKeyDown(KeyCode.R) && rechargeable == true)
            {
                // Reload sets the count to full-spent, then charger finds no rounds left, resets
                // the count to 0 and refreshes the label.
                counterBullet = numberBullets;
                charger();
            }
            else if (Input.GetButtonDown("Fire1") && Time.time > nextFire)
            {
                // With cadency 0.25, a shot at 1.0 s blocks the next one until after 1.25 s.
                nextFire = Time.time + cadency;
                CmdBulletServer();
                // The shot count is kept on the client and goes up after the Command is sent.
                counterBullet = counterBullet + 1;
                ChangeCanvasWeapon();
            }
        }
    }

    [Command]
    public void CmdBulletServer()
    {
        // La capa 11 (paredes) bloquea el rayo.
        int _mask = ((1 << 11));
        // The mask is the Identifier's shoot layers plus layer 11, and the nearest hit is
        // returned, so a wall in front takes the hit and the layer check below rejects it.
        if (Physics.Raycast(SpawnBullet.transform.position, SpawnBullet.transform.forward, out hit, rangeBullet, GetComponent<Identifier>().LayerMaskShoot() | _mask))
        {
            if (hit.collider.gameObject.tag == "Player" && hit.transform.gameObject.layer != 11)
            {
                Health _health = RegisterPlayers.GetPlayer(hit.transform.name).GetComponent<Health>();
                // damagePercentage adds a share of the base damage: 10 base and 25 percent give 10
                // + 2.5 = 12.5, and the rifle's 0 leaves 10.
                float damage = damageBullet + (damagePercentage * damageBullet / 100);
                _health.TakeDamage(damage, gameObject);
                // DamageAcumulate grows only by damage that leaves the target with health above 0.
                if (_health.CurrentHealth > 0)
                    DamageAcumulate = DamageAcumulate + damage;
            }
        }
    }

    //Devuelve true mientras quedan balas; un cargador vacío y recargable se recarga aquí
    public bool charger()
    {
        // With 20 rounds the 20th shot makes this false; the next call resets the count to 0 if
        // the weapon is rechargeable, but still returns false that time.
        if (counterBullet < numberBullets)
        {
            return true;
        }
        if (rechargeable)
        {
            counterBullet = 0;
            ChangeCanvasWeapon();
        }
        return false;
    }

    public void ChangeCanvasWeapon()
    {
        // The label shows rounds left: 20 rounds with 3 fired shows 17.
        BulletsText.text = (numberBullets - counterBullet).ToString();
    }

    //El arma del arsenal que se está usando pasa a ser la del jugador
    public void SearchAndAssignInLibraryWeapon()
    {
        // If several entries are marked IsUsing, a later one in the loop overwrites an earlier
        // one; if none is, numberBullets stays 0 and charger never returns true.
        foreach (KeyValuePair<int, PropertiesWeapon> Weapon in objectWeapons.arsenal.Weapons)
        {
            if (Weapon.Value.IsUsing)
            {
                ConfigurationActive = Weapon.Key;
                Bullet = Weapon.Value.Bullet;
                cadency = Weapon.Value.Cadency;
                speedBullet = Weapon.Value.SpeedBullet;
                damageBullet = Weapon.Value.DamageBullet;
                rangeBullet = Weapon.Value.RangeBullet;
                numberBullets = Weapon.Value.NumberBullets;
                rechargeable = Weapon.Value.Rechargeable;
                damagePercentage = Weapon.Value.DamagePercentage;
            }
        }
    }
}
