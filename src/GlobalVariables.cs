using UnityEngine;

public class GlobalVariables
{
    public  static float multiplier = 10f;
}
