/*
 * Spawns effects from Resources Data/Effect, keeping at most one click and one move effect by
 * destroying the previous one first; the click effect is placed in world space, while the move
 * effect is parented to the given transform. The tracked effects are destroyed with this
 * component.
 */
using UnityEngine;

// 클릭 지점, 이동 방향, 대상 표시 이펙트
public class MouseRClickFx : MonoBehaviour
{
	public Vector3 ClickFxoffset = Vector3.zero;
	public Vector3 MoveFxoffset = Vector3.zero;

	GameObject clickFX;
	GameObject moveFX;
	GameObject targetFX;

	GameObject CreateFX(string name)
	{
		Object res = Resources.Load("Data/Effect/" + name, typeof(GameObject));
		// A missing prefab yields an empty GameObject of that name, so callers always get an
		// object to position.
		GameObject go = res != null ? Instantiate(res) as GameObject : new GameObject(name);
		go.name = name;
		return go;
	}

	public void DrawClickFX(Vector3 vPos)
	{
		DestoryClickFX();
		clickFX = CreateFX("FX_Click");
		clickFX.transform.position = vPos + ClickFxoffset;
	}

	public void DrawMoveFX(Transform tr)
	{
		DestoryMoveFX();
		moveFX = CreateFX("FX_Move");
		moveFX.transform.parent = tr;
		moveFX.transform.localPosition = MoveFxoffset;
	}

	public void DestoryClickFX()
	{
		if (clickFX != null)
			Destroy(clickFX);
		clickFX = null;
	}

	public void DestoryMoveFX()
	{
		if (moveFX != null)
			Destroy(moveFX);
		moveFX = null;
	}

	public void DestroyTargetFX()
	{
		if (targetFX != null)
			Destroy(targetFX);
		targetFX = null;
	}

	void OnDestroy()
	{
		DestoryClickFX();
		DestoryMoveFX();
		DestroyTargetFX();
	}
}
