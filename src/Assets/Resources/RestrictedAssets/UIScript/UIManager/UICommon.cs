using System;
using UnityEngine;

// UI 공용: 0~255 색, 드래그 위치 초기화, 날짜 기록, IMGUI 사각형, 공용 폰트
public static class UICommon
{
	public static Font fontBig;
	public static UIFont fontBitmap;

	public static Color Color(int r, int g, int b, int a)
	{
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	public static void SetDragAmount(UIScrollView scrollView, float x, float y)
	{
		if (scrollView != null)
			scrollView.SetDragAmount(x, y, false);
	}

	public static Rect RectAdd(Rect rc, float xMin, float yMin, float xMax, float yMax)
	{
		return Rect.MinMaxRect(rc.xMin + xMin, rc.yMin + yMin, rc.xMax + xMax, rc.yMax + yMax);
	}

	public static void SetDay(string key, DateTime dt)
	{
		PlayerPrefs.SetString(key, dt.Ticks.ToString());
		PlayerPrefs.Save();
	}

	// 기록한 날부터 오늘까지 지난 날 수. 기록이 없으면 -1.
	public static int GetDay(string key, out DateTime dt)
	{
		long ticks;
		if (!PlayerPrefs.HasKey(key) || !long.TryParse(PlayerPrefs.GetString(key), out ticks))
		{
			dt = DateTime.MinValue;
			return -1;
		}

		dt = new DateTime(ticks);
		return (DateTime.Now.Date - dt.Date).Days;
	}
}
