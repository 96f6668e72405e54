using UnityEngine;

// 빈 패널 (UIManager.ngBlank): 화면을 가리는 바탕만 있다.
public class NGBlank : MonoBehaviour
{
}
