/*
 * Holds the button and label of one answer choice.
 */
using UnityEngine;

public class AnswerItem : MonoBehaviour
{
    public UIButton Button;
    public UILabel Text;
}
