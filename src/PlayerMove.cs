/*
 * Moves the local player with the four keys named in GlobalVariables, except while the game is
 * paused or the player is silenced.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class PlayerMove : NetworkBehaviour
{
    public float speed = GlobalVariables.playerSpeed;

    void Update()
    {
        if (!isLocalPlayer || PauseMenu.IsOn || GetComponent<State>().Silenced)
        {
            return;
        }
        Vector3 direction = Vector3.zero;
        if (Input.GetKey(Key(GlobalVariables.FOWARD))) direction += Vector3.forward;
        if (Input.GetKey(Key(GlobalVariables.BACKWARD))) direction -= Vector3.forward;
        if (Input.GetKey(Key(GlobalVariables.RIGHT))) direction += Vector3.right;
        if (Input.GetKey(Key(GlobalVariables.LEFT))) direction -= Vector3.right;
        // Forward and right together give (1, 0, 1), which normalizes to about (0.71, 0, 0.71), so
        // diagonal moves are not faster; opposite keys cancel to zero. TransformDirection turns
        // the result to match the player's facing.
        transform.position += transform.TransformDirection(direction.normalized) * speed * Time.deltaTime;
    }

    KeyCode Key(string _name)
    {
        // Enum.Parse throws if a GlobalVariables name is not a KeyCode member.
        return (KeyCode)Enum.Parse(typeof(KeyCode), _name);
    }
}
