using UnityEngine;

public class Constant
{
    public static float PI_H = Mathf.PI/2;
    public static float PI = Mathf.PI;
    public static float PI2 = Mathf.PI*2.0f;
}
