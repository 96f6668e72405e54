/*
 * Holds shared angle constants in radians (half pi, pi, two pi) and tutorial order numbers.
 */
using UnityEngine;

public class Constant
{
    public static float PI_H = Mathf.PI/2;
    public static float PI = Mathf.PI;
    public static float PI2 = Mathf.PI*2.0f;

    public class TUTORIAL_ORDER
    {
        public const int EGG_HATCH = 11;	// the pet tutorial (NGPetPanel: IsTutorial(11))
    }
}
