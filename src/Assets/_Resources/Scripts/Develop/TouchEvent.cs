using UnityEngine;

// 개발자 창(IMGUI) 의 손가락 끌기: 1280 x 720 기준 좌표로 터치 위치와 이동량을 준다.
public static class TouchEvent
{
	// 이번 프레임에 끄는 터치의 이동량 (GUI 좌표, 아래가 +y)
	public static Vector2 deltaPosition
	{
		get
		{
			if (Input.touchCount == 0)
				return Vector2.zero;

			Touch touch = Input.GetTouch(0);
			if (touch.phase != TouchPhase.Moved)
				return Vector2.zero;

			return new Vector2(touch.deltaPosition.x * Rate.WIDTH / Screen.width, -touch.deltaPosition.y * Rate.HEIGHT / Screen.height);
		}
	}

	// 끄는 터치가 rc 안에 있는가
	public static bool Contains(Rect rc)
	{
		if (Input.touchCount == 0 || Input.GetTouch(0).phase != TouchPhase.Moved)
			return false;

		Vector2 pos = Input.GetTouch(0).position;
		return rc.Contains(new Vector2(pos.x * Rate.WIDTH / Screen.width, (Screen.height - pos.y) * Rate.HEIGHT / Screen.height));
	}
}
