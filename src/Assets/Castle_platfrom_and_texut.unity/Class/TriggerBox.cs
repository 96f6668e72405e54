/*
 * Two trigger components drive scene effects from the local player's collider. DarkArea_TriggerBox
 * blends the directional light's color, intensity and shadow strength from basic to dark values
 * over fBlendTime when the player enters, and back again when the player leaves. Warp_TriggerBox
 * looks up a warp event row for the current zone that contains the player's X–Z position. It then
 * either shows the return-home message or sends a single schedule-warp packet, and Reset re-arms
 * it.
 */
using UnityEngine;

public class DarkArea_TriggerBox : MonoBehaviour 
{
	public Color basicColor = _Color(196.0f, 196.0f, 196.0f);
	public float basicIntensity = 0.5f;
	public float basicStrength = 0.75f;
	public float basicProjectionShadow = 0.62f;

	public Color darkColor = _Color(110, 120, 160);
	public float darkIntensity = 0.3f;
	public float darkStrength = 0.5f;
	public float darkProjectionShadow = 0.9f;

	private bool bInDarkArea = false;

	public float fBlendTime = 0.5f;

	private bool bStartChange = false;
	private float fCurChangeTime = 0.0f;

	private Light directional_light = null;

	public class AreaInfo
	{
		public Color areaCol;
		public float intensity;
		public float strength;
		public float projectionShadow;
	}

	/// <summary>
	/// Both are snapshots of the inspector values taken in Start, so later inspector edits do not
	/// reach the blend.
	/// </summary>
	AreaInfo darkArea;
	AreaInfo basicArea;

	/// <summary>
	/// Takes 0–255 channels, so 196 gives about 0.77 per channel, with alpha 1.
	/// </summary>
	private static Color _Color(float r, float g, float b)
	{ 
		return new Color(r/255.0f, g/255.0f, b/255.0f, 1)  ;
	}


	void Start()
	{
		// The light is found by object name. If none is found, directional_light stays null and
		// both trigger handlers return before starting a blend.
		GameObject directional = GameObject.Find("Directional light");

		if (directional)
			directional_light = directional.GetComponent<Light>();


		basicArea = new AreaInfo();
		basicArea.areaCol = basicColor;
		basicArea.intensity = basicIntensity;
		basicArea.strength = basicStrength;
		basicArea.projectionShadow = basicProjectionShadow;

		darkArea = new AreaInfo();
		darkArea.areaCol = darkColor;
		darkArea.intensity = darkIntensity;
		darkArea.strength = darkStrength;
		darkArea.projectionShadow = darkProjectionShadow;
	}

	void Update()
	{
		if (bStartChange)
		{
			// bInDarkArea already holds the new side, so entering blends basic toward dark and
			// leaving blends dark toward basic. Example: fBlendTime 0.5 and fCurChangeTime 0.25
			// give a factor of 0.5, halfway.
			if (bInDarkArea == true)
				SetEnv(basicArea, darkArea, Mathf.Clamp01(fCurChangeTime / fBlendTime));
			else
				SetEnv(darkArea, basicArea, Mathf.Clamp01(fCurChangeTime / fBlendTime));


			// The frame on which the time reaches fBlendTime applies a factor of exactly 1 before
			// stopping, so the light ends on the target values.
			if (fCurChangeTime >= fBlendTime)
			{
				bStartChange = false;
			}
			else
			{
				fCurChangeTime += Time.deltaTime;
			}
		}
	}


	float fAdd = 0.01f;

	void OnTriggerEnter(Collider collider)
	{
		fAdd = 0.01f;
		// Only a change from outside to inside starts a blend, and repeated enters while dark are
		// ignored. Resetting fCurChangeTime restarts from the full basic values even if the
		// previous blend was still running.
		if( bInDarkArea == false )
		{
			if( directional_light == false )
				return;

			// Without an AssetBundleManager instance any collider switches the lighting. With one,
			// only the local player's collider does.
			if ((bool)AssetBundleManager.Instance == false)
			{
				bStartChange = true;
				bInDarkArea = true;
				fCurChangeTime = 0.0f;
			}
			else
			{
				EntityMyself me = EntityMgr.Instance.GetEntityMySelf();
				if( me != null && me.m_Collider == collider)
				{
					bStartChange = true;
					bInDarkArea = true;
					fCurChangeTime = 0.0f;
				}
			}
		}
	}	

	void OnTriggerExit(Collider collider)
	{
		fAdd = -0.01f;
		if (bInDarkArea == true)
		{
			if (directional_light == false)
				return;

			if ((bool)AssetBundleManager.Instance == false)
			{
				bStartChange = true;
				bInDarkArea = false;
				fCurChangeTime = 0.0f;
			}
			else
			{
				EntityMyself me = EntityMgr.Instance.GetEntityMySelf();
				if (me != null)
				{
					if (me.m_Collider == collider)
					{
						bStartChange = true;
						bInDarkArea = false;
						fCurChangeTime = 0.0f;
					}
				}
			}
		}
	}	

	/// <summary>
	/// Only color, intensity and shadow strength are interpolated here; projectionShadow is not
	/// applied.
	/// </summary>
	void SetEnv(AreaInfo src, AreaInfo dest, float delta)
	{
		directional_light.color = Color.Lerp(src.areaCol, dest.areaCol, delta);
		directional_light.intensity = Mathf.Lerp(src.intensity, dest.intensity, delta);
		directional_light.shadowStrength = Mathf.Lerp(src.strength, dest.strength, delta);
	}
}


/// <summary>
/// Sends a schedule-warp request the first time the local player's collider is inside a warp area
/// of the current zone. If the warp row is marked go-home, entry shows the return-home message
/// instead. bSendWarpPacket blocks further sends until Reset is called.
/// </summary>
public class Warp_TriggerBox : MonoBehaviour
{
	private bool bSendWarpPacket = false;
    /// <summary>
    /// This is static, so it is shared by all warp boxes and stays set after Reset, which clears
    /// only the per-box flag.
    /// </summary>
    public static bool SendWarpPacketFromTriggerBox = false;

	void OnTriggerEnter(Collider collider)
	{
		if ((bool)AssetBundleManager.Instance == false)
			return;

		if( QuestManager.Instans.IsTutorial )
			return;

		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if( myself == null )        return;

		if (myself.m_Collider == collider)
		{
			if( bSendWarpPacket == true )
				return;

			int idx = GetWarpIndex(myself.target.position);
			if (idx != -1)
			{
                // A go-home warp sends no packet and leaves bSendWarpPacket false, so each new
                // entry shows the message again. The message is shown only when the current
                // state's name is GameField.
                if (this.IsReturnHomeWarp(idx))
                {
                    if (Managers.Procedure.CurrentComponent != null)
                    {
                        switch (Managers.Procedure.CurrentState.name)
                        {
                        case "GameField": GameField.ReturnHomeMessage(); break;
                        default: break;
                        }
                    }
                }
                else
					SendWarpPacket( idx );
			}
		}
	}		


	/// <summary>
	/// Repeats the entry check while the collider stays inside, so a warp still fires once the
	/// position moves into the padded table area after the trigger was entered. Go-home warps are
	/// left to OnTriggerEnter.
	/// </summary>
	void OnTriggerStay(Collider collider)
	{
		if ((bool)AssetBundleManager.Instance == false)
			return;

		if( QuestManager.Instans.IsTutorial )
			return;

		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if( myself == null )        return;

		if (myself.m_Collider == collider)
		{
			if( bSendWarpPacket == true )
				return;

			int idx = GetWarpIndex(myself.target.position);
			if (idx != -1)
			{
				if( IsReturnHomeWarp( idx ) == false )
				{
						SendWarpPacket( idx );
				}
			}
		}
	}		
	
	void SendWarpPacket( int dwIndex )
	{
		// The per-box guard is set first, then the static and global warp flags, before the packet
		// goes out with the table index.
		bSendWarpPacket = true;
        SendWarpPacketFromTriggerBox = true;
		GameField.bWarpZoneFloor = true;
		AssetBundleManager.Instance.bWarpZoneChange = true;
		Managers.Packet.sendScheduleWarp( dwIndex );
	}


	float fOffset = 0.3f;  // 워프존 대충 위로해서 넉넉하게
	/// <summary>
	/// Returns dwEventType2 of the first event row in the current zone with dwEventType1 30000
	/// whose X–Z rectangle, widened by fOffset on each side, contains the position. Height is not
	/// checked. Example: fMinX 10 and fMaxX 12 accept x from 9.7 to 12.3. Returns -1 when no row
	/// matches.
	/// </summary>
	int GetWarpIndex( Vector3 vPos )
	{
		foreach (GameTableStruct.EVENTS_TABLE eTable in Managers.table.m_tbl_Event.Values)
		{
			// 현재 존
			if (eTable.wZoneID == Managers.Procedure.sCurZoneID)
			{
				// 워프
				if (eTable.dwEventType1 == 30000)
				{
					// 박스컬라이더가 넉넉하게 있어야 함
					if ((eTable.fMinX - fOffset <= vPos.x && eTable.fMaxX + fOffset >= vPos.x) &&
						(eTable.fMinZ - fOffset <= vPos.z && eTable.fMaxZ + fOffset >= vPos.z))
					{
						return (int)eTable.dwEventType2;// idx 서버에서 가리킴
					}
				}
			}
		}

		return -1;
	}

	/// <summary>
	/// A warp index missing from the warp table counts as a normal warp, so the caller sends a
	/// packet.
	/// </summary>
	bool IsReturnHomeWarp( int idx )
	{
		GameTableStruct.WARP_TABLE pData = null;
        if (Managers.table.m_tbl_Warp.TryGetValue(idx, out pData))
        {
            return pData.byGoHomeType == 1;
        }

		return false;
	}

	public void Reset()
	{
		bSendWarpPacket = false;
	}
}
