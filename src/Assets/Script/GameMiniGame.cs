/*
 * Component whose Start does nothing.
 */
using UnityEngine;

public class GameMiniGame : MonoBehaviour
{
    void Start()
    {
    }
}
