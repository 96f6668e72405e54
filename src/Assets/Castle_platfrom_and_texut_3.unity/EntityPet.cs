/*
 * Builds the pet from the item in the equipped pet slot, registers it with EntityMgr under the
 * fixed PET_SID, and loads its model asynchronously under an empty root. Each Tick moves the root
 * toward a point FOLLOW_DIST along x from the owner at FOLLOW_SPEED. Dispose unregisters it and
 * clears the owner's link.
 */
using System;
using UnityEngine;

// 소환한 펫 엔티티: 내 딸 옆을 따라다닌다.
public class EntityPet : Entity
{
	public const int PET_SID = -100;

	const float FOLLOW_DIST = 1.2f;
	const float FOLLOW_SPEED = 3.0f;

	EntityMyself owner;

	public EntityPet()
	{
		m_dwSocketID = PET_SID;
	}

	// 장착한 펫 슬롯의 펫 모델로 만든다.
	public bool EntityBuildPet(EntityMyself myself)
	{
		owner = myself;
		// The link is set before the slot check so that the Dispose on failure can clear it again.
		owner.entityPet = this;

		EquipItem item;
		if (!EntityMgr.Instance.playerInventory.PetItemList.TryGetValue(Managers.FamilyData.byEquipPetSlot, out item))
		{
			Dispose();
			return false;
		}

		// A rebuild drops any earlier root; the load callback compares its param with the current
		// root, so a late load for an old root is discarded.
		if (entityGO != null)
			GameObject.Destroy(entityGO);

		m_dwNpcTblID = item.dwItemID;
		m_strName = TableHelper.GetItemName(item.dwItemID);
		m_strModelName = TableHelper.GetItemModelName(item.dwItemID);

		entityGO = new GameObject("Pet");
		if (owner.entityGO != null)
			entityGO.transform.position = owner.entityGO.transform.position + new Vector3(FOLLOW_DIST, 0, 0);
		m_vPos = entityGO.transform.position;

		EntityMgr.Instance.InsertEntity(this);

		if (!string.IsNullOrEmpty(m_strModelName))
			AssetBundleManager.ObjectLoader.LoadObject(m_strModelName, funcPetLoadCompleted, entityGO);
		return true;
	}

	void funcPetLoadCompleted(object res, object param)
	{
		UnityEngine.Object obj = res as UnityEngine.Object;
		if (obj == null || entityGO == null || entityGO != (GameObject)param)
			return;

		GameObject model = GameObject.Instantiate(obj) as GameObject;
		if (model == null)
			return;

		model.transform.parent = entityGO.transform;
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Quaternion.identity;
	}

	public void HideModel()
	{
		if (entityGO != null)
			entityGO.SetActive(false);
	}

	public void ReActiveModel()
	{
		if (entityGO != null)
			entityGO.SetActive(true);
	}

	public override void Tick()
	{
		if (entityGO == null || owner == null || owner.entityGO == null)
			return;

		Vector3 dest = owner.entityGO.transform.position + new Vector3(FOLLOW_DIST, 0, 0);
		Vector3 pos = entityGO.transform.position;
		// Within 0.05 units it stops moving; at 3 units per second and a 0.02 s frame it moves
		// 0.06 per frame.
		if ((dest - pos).magnitude > 0.05f)
			entityGO.transform.position = Vector3.MoveTowards(pos, dest, FOLLOW_SPEED * Time.deltaTime);
		m_vPos = entityGO.transform.position;
	}

	public override void Dispose()
	{
		// Removes the PET_SID entry only while it still maps to this pet, so a pet registered
		// later stays.
		if (EntityMgr.CheckInstance() && EntityMgr.Instance.FindSocketID(PET_SID) == this)
			EntityMgr.Instance.Mgr.Remove(PET_SID);
		if (owner != null && owner.entityPet == this)
			owner.entityPet = null;
		owner = null;
		base.Dispose();
	}
}
