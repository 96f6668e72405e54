// 끝났을 때 부르는 함수 (대화 종료, 보상 창 닫힘, 다운로드 완료 등)
public delegate void OnEndCallback();
