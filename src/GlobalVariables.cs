/*
 * Holds shared tuning values and key names as static fields. They can be read and changed from
 * anywhere at run time.
 */
using UnityEngine;




    public static class GlobalVariables {
    #region Player
    public static float playerSpeed = 7.0f;
    #endregion
    #region Mundo
    /// <summary>
    /// multiplier and gravity are plain numbers here. How they scale movement depends on the code
    /// that reads them.
    /// </summary>
    public static float multiplier = 4f;
    public static float gravity = 9.81f;
    #endregion
    #region Botones
    public static string DASH = "Space";
    public static string DROPWEAPON = "G";
    public static string INTERACT = "F";
    public static string FOWARD = "W";
    public static string BACKWARD = "S";
    public static string RIGHT = "D";
    public static string LEFT = "A";
    public static string IDLE = "IDLE";
    public static string JUMP = "";
    public static string CROUCH = "crouch";

    #endregion


}
