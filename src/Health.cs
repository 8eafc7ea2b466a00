using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps health, kills and deaths as SyncVars that only the server changes, through TakeDamage and
/// HealLife. Hooks on the clients resize the health bars, flash a red overlay on the local player
/// after damage, and copy the kill and death counts into the local row of
/// RegisterPlayers.serverTableContent. The local player then sends that row index to the server.
/// The server writes its own counts into the server's table, broadcasts them to the other clients,
/// and respawns the player through Die if health is at or below zero. HealthDeath marks the latest
/// change: 1 after damage, 2 after a heal, and 0 once the overlay finishes.
/// </summary>
public class Health : NetworkBehaviour {
    
    public const float MaxHealth = 100f;

    [SyncVar(hook = "UpdateHealth")]
    public float CurrentHealth = MaxHealth;

    [SyncVar(hook = "UpdateKills")]
    public int Kills;

    [SyncVar(hook = "UpdateDeads")]
    public int Deads;

    public RectTransform PrivateToolHealth, PublicToolHealth;

    private bool activeIndicatorDamage = true;

    public RawImage[] RedIndicatorDamage;

    public AudioClip Hurt;

    [SyncVar]
    public int HealthDeath;

    bool isDead;

    public Vector3 pos;

    CreatePlayer create;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void TakeDamage(float _damage, GameObject _player)
    {
        if (!isServer)
        {
            return;
        }

        // Damage is not clamped, so 30 minus 50 leaves -20.
        CurrentHealth = CurrentHealth - _damage;
        HealthDeath = 1;

        // isDead lets only the first lethal hit add a kill and a death.
        if (CurrentHealth <= 0 && !isDead)
        {
            Health _health = _player.GetComponent<Health>();
            // _player must carry a Health component. Its Kills change fires that player's
            // UpdateKills hook.
            _health.Kills = _health.Kills + 1;
            Deads = Deads + 1;
            isDead = true;
        }
    }

    void Die()
    {
        create = GetComponent<CreatePlayer>();
        create.CmdCreateNewPlayer(this.gameObject, pos, 2);
    }

    public void HealLife(float _heal)
    {
       
            if (!isServer)
            {
                return;
            }
            // A heal only sets 2 when nothing is pending, so a damage mark of 1 still triggers the
            // overlay.
            HealthDeath = HealthDeath == 0 ? 2 : HealthDeath;
            if (CurrentHealth >= MaxHealth)
            {
                CurrentHealth = MaxHealth;
            }else if (CurrentHealth > 0)
            {
                // For example, 90 healed by 25 gives Min(115, 100) = 100. A player at zero or
                // below is not healed.
                CurrentHealth = Mathf.Min(CurrentHealth + _heal, MaxHealth);
            }
       

    }

    public void UpdateHealth(float _health) //Actualiza la barra de vida
    {
        // With a hook, the SyncVar is not assigned for us, so the hook has to store the value
        // itself.
        CurrentHealth = _health;
        // The width is twice the health: 100 gives 200 and 35 gives 70.
        PrivateToolHealth.sizeDelta = new Vector2(_health * 2, PrivateToolHealth.sizeDelta.y);
        PublicToolHealth.sizeDelta = new Vector2(_health * 2, PublicToolHealth.sizeDelta.y);

        // activeIndicatorDamage lets only one overlay run at a time. Hits that come in while it is
        // running play no sound.
        if (isLocalPlayer && activeIndicatorDamage && HealthDeath == 1)
        {
                        
            // At 60 health the alpha is (100 - 60) * 0.01 = 0.4. At 0 health it is fully opaque.
            float percentageDamageForRed = (MaxHealth-_health) * 0.01f;
            GetComponent<AudioSource>().PlayOneShot(Hurt);
            StartCoroutine(durationRedIndicatorDamage(percentageDamageForRed));
            activeIndicatorDamage = false;
        }
    }

    IEnumerator durationRedIndicatorDamage(float percentageDamageForRed)
    {
        // Needs at least two images. The old colours are kept so they can be put back after two
        // seconds.
        Color RedIndicatorOneOld = RedIndicatorDamage[0].color, RedIndicatorTwoOld = RedIndicatorDamage[1].color;
        Color RedIndicatorOne = RedIndicatorDamage[0].color, RedIndicatorTwo = RedIndicatorDamage[1].color; RedIndicatorOne.a = percentageDamageForRed; RedIndicatorTwo.a = percentageDamageForRed;
        RedIndicatorDamage[0].color = RedIndicatorOne; RedIndicatorDamage[1].color = RedIndicatorTwo;

        yield return new WaitForSeconds(2);

        RedIndicatorDamage[0].color = RedIndicatorOneOld; RedIndicatorDamage[1].color = RedIndicatorTwoOld;
        // Setting the mark back to 0 stops later health syncs, such as heals, from replaying the
        // hurt effect.
        CmdResetBar();
        activeIndicatorDamage = true;
    }

    [Command]
    public void CmdResetBar()
    {
        HealthDeath = 0;
    }


    public void UpdateKills(int _kills) //Actualize los kills de el local player en los objetos locales
    {
        Kills = _kills;
        if (isLocalPlayer)
        {            
            // Only the row flagged Islocalplayer is updated, and its index is sent to the server.
            for (int i = 0; i < RegisterPlayers.serverTableContent.Count; i++)
            {
                if (RegisterPlayers.serverTableContent[i].Islocalplayer)
                {
                    RegisterPlayers.serverTableContent[i].Kills = _kills;
                    CmdUpdateDictionaryServerTable(i, true, _kills);
                }
            }     
        }
    }
    public void UpdateDeads(int _deads) //Actualize los deads de el local player en los objetos locales
    {
        Deads = _deads;
        if (isLocalPlayer)
        {

            for (int i = 0; i < RegisterPlayers.serverTableContent.Count; i++)
            {
                if (RegisterPlayers.serverTableContent[i].Islocalplayer)
                {
                    RegisterPlayers.serverTableContent[i].Deads = _deads;
                    CmdUpdateDictionaryServerTable(i, false, _deads);
                }
            }
        }
    }
    [Command]
    public void CmdUpdateDictionaryServerTable(int _indexPlayer, bool _killDead, int _value) // Busca en server data base para localizar el jugador
    {        
        if (_indexPlayer < 0 || _indexPlayer >= RegisterPlayers.serverTableContent.Count)
        {
            return;
        }
        // The value sent by the client is replaced by the server's own Kills or Deads on this
        // object.
        _value = _killDead ? Kills : Deads;
        if (_killDead)
        {
            RegisterPlayers.serverTableContent[_indexPlayer].Kills = _value;
        }
        else
        {
            RegisterPlayers.serverTableContent[_indexPlayer].Deads = _value;
        }
        RpcUpdateDictionaryServerTable(_indexPlayer, _killDead, _value);
        // The respawn is driven from here, so it waits for the client's hook to come back to the
        // server.
        if (CurrentHealth <= 0)
        {
            Die();
        }
    }


    [ClientRpc]
    public void RpcUpdateDictionaryServerTable(int _indexPlayer, bool _killDead, int _value)
    {
        // On a host, the command has already written the row, so the host skips it.
        if (!isServer)
        {
            if (_killDead)
            {
                RegisterPlayers.serverTableContent[_indexPlayer].Kills = _value;
                Debug.Log(RegisterPlayers.serverTableContent[_indexPlayer].Kills);
            }
            else
            {
                RegisterPlayers.serverTableContent[_indexPlayer].Deads = _value;
            }
        }
    }

}
