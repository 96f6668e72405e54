using UnityEngine;

// 스케줄 결과 패널 (프리팹 "Result"): 스케줄 상태에서 불러 둔다.
public class NGScheduleResult : MonoBehaviour
{
}
