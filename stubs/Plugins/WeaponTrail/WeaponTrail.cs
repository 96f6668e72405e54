// Stand-in for the WeaponTrail component: keeps its settings and the trail's sections (point, direction, time) as it is iterated; draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class WeaponTrail : MonoBehaviour
{
	public struct Section
	{
		public Vector3 point;
		public Vector3 upDir;
		public float time;
	}

	public float minDistance;
	public float startHeight;
	public float height;
	public Vector3 slotDirection;
	public Color startColor = Color.white;
	public Color endColor = Color.white;
	public float fadeSpeed;
	public float alphaTime;
	public float playTime;
	public float fadeTime;
	public float time;
	public Material material;
	public readonly List<Section> sections = new List<Section>();

	public void SetMaterial(Material mat) { material = mat; }

	public void SetTrailTime(float trailPlayTime, float trailFadeTime)
	{
		playTime = trailPlayTime;
		fadeTime = trailFadeTime;
		time = 0f;
	}

	public void Itterate(float itterateTime)
	{
		Vector3 point = transform.position;
		if (sections.Count > 0 && (sections[sections.Count - 1].point - point).magnitude < minDistance)
			return;
		sections.Add(new Section { point = point, upDir = transform.rotation * slotDirection, time = itterateTime });
	}

	public void UpdateTrail(float currentTime, float deltaTime)
	{
		time += deltaTime;
		sections.RemoveAll(s => currentTime - s.time > fadeTime);
	}

	public void ClearTrail() { sections.Clear(); }
}
