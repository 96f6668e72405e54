/*
 * Rotates the selected daughter and zooms the main camera for the room and house emote UI; callers
 * must drive Update each frame for the zoom to move.
 */
using UnityEngine;

// 방, 집에서 감정표현 UI 로 선택한 딸을 돌려 보고 카메라를 당겨 본다.
public class ConAnimation
{
	// 카메라 당김 단계 0 ~ 2
	public static int nZoom = 0;

	const float ZOOM_RATE = 0.2f;
	float fBaseFov = 0;

	EntityMyself GetTarget()
	{
		EntityMyself target = null;
		if (GameRoom.Inst != null)
			target = GameRoom.Inst.GetSelectPlayer();
		else if (GameHouse.Inst != null)
			target = GameHouse.Inst.GetSelectPlayer();

		// With no selection, it falls back to the visited friend's daughter in a friend's room, or
		// to the player's own.
		if (target == null)
			target = Managers.FriendRoomData.bIsFrienRoom ? Managers.FriendRoomData.friendMyself : EntityMgr.Instance.GetEntityMySelf();
		return target;
	}

	public void CharacterRotate(float fAngle)
	{
		EntityMyself target = GetTarget();
		if (target == null || target.entityGO == null || fAngle == 0.0f)
			return;

		target.entityGO.transform.Rotate(Vector3.up, fAngle);
	}

	public bool IsRotationAnimationPlay()
	{
		EntityMyself target = GetTarget();
		return target != null && target.entityGO != null && target.entityGO.GetComponent<RotationAnimationPlay>() != null;
	}

	// 당김 단계에 맞춰 카메라 화각을 줄인다.
	public void Update()
	{
		Camera cam = Camera.main;
		if (cam == null)
			return;

		// The first field of view seen becomes the base, so zoom levels stay relative to it rather
		// than compounding.
		if (fBaseFov <= 0)
			fBaseFov = cam.fieldOfView;

		// With a base of 60 and nZoom 2, the target is 60 × (1 − 0.4) = 36; nZoom is clamped to
		// 0..2.
		float fTarget = fBaseFov * (1.0f - ZOOM_RATE * Mathf.Clamp(nZoom, 0, 2));
		// Eases toward the target with factor 5 × deltaTime, about 0.083 per frame at 60 fps.
		cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, fTarget, Mathf.Clamp01(Time.deltaTime * 5.0f));
	}
}
