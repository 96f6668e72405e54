using UnityEngine;

// 메인 카메라의 안티에일리어싱 화면 효과: 옵션(후광 효과)으로 켜고 끈다.
public class FSAA : MonoBehaviour
{
    public bool bUse = true;
}
