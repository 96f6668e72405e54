/*
 * Static math helpers for UI code: Rate turns a value into a 0–1 fraction, the ClampRate functions
 * map it back into a range along linear, ease-in or ease-out curves, and two helpers size cameras.
 */
using UnityEngine;

public static class UICore {
	public static float	halfPI = Mathf.PI / 2;
	
	public static float Rate(float value, float min, float max) {
		// For example, value 15 with min 10 and max 20 gives 0.5, and values outside the range
		// clamp to 0 or 1.
		return Mathf.Clamp01((value - min) / (max - min));
	}
	
	public static float ClampRate(float rate, float min, float max) {
		return min + (max - min) * rate;
	}
	
	public static float ClampRateCos(float rate, float min, float max) {
		// This eases in, so rate 0.5 gives about 29% of the span, while the sine version below
		// gives about 71%.
		return min + (max - min) * (1 - Mathf.Cos(rate * halfPI));
	}
	
	public static float ClampRateSin(float rate, float min, float max) {
		return min + (max - min) * Mathf.Sin(rate * halfPI);
	}

	public static float orthographicSize(int width, int height) {
		// A 16:9 landscape screen, such as 1920×1080, gives exactly 360.
		return 360 * ((float)height / (float)width) / (9.0f / 16.0f);
	}
	
	public static float bottomSide(float height, float angle) {
		return height / 2 / Mathf.Tan(angle / 2 * Mathf.Deg2Rad);
	}
	
	public static string Postposition(string text) {
		return text;
	}	
}
