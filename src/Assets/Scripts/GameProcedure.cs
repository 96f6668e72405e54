/*
 * Owns the current game state as a child GameObject holding one state component, and switches
 * between states and zones. SetState destroys the previous state object and creates a new one
 * named after the type. The exception is re-entering GameField while GameField is current, which
 * reuses the existing object and calls its Awake again. ZoneChange gets a state type and scene
 * name for a zone ID from TableHelper, records in bDontClear whether the move stays within the
 * same zone, loads the scene and then calls SetState. CurrentStateType and PreStateType let other
 * code query the active and previous state types.
 */
using UnityEngine;
using System;

public class GameProcedure : MonoBehaviour {

	/// <summary>
	/// Child of this object that holds the active state component. SetState replaces it, and it is
	/// destroyed together with this component.
	/// </summary>
	UnityEngine.GameObject currentState;

	public System.Type CurrentStateType; // 현재 씬의 box type이 궁금할때 
	public System.Type PreStateType;

	public short			wZoneID;					// 들어온 Zone ID
	public short			wRoomID;					// 들어온 룸 ID

	public short			sCurZoneID;					// Zone ID
	public byte				byZoneFloorID;
	public byte				byCurZoneFloorID;			// 층 ID
	public bool			bDontClear;					// 같은 존 내에서 이동시 true, 다른 존으로 이동시 false

	public UnityEngine.GameObject  CurrentState {
		get {
			return currentState;
		}
	}
	
	// 현재 스테이트의 컴포넨트를 리턴한다.
	// 예 : Login 스테이트일 경우
	//      LoginGameState comp = (LoginGameState)CurrentComponent
	public UnityEngine.Component CurrentComponent {
		get {
			if (CurrentState == null)
				return null;
			
			// Finds the component of CurrentStateType, which SetState added when it created the
			// object.
			return (CurrentState.GetComponent(CurrentStateType));
		}
	}

	// 프로그램 초기 시작.
	// 로그인 스테이트를 시작한다.
	public void			StartPMO()
	{
		// The login session is the first state, and nSessionLevel is set after its component has
		// been added.
		UnityEngine.Component	cmp	= SetState(typeof(SessionLogin));
		KakaoManager.nSessionLevel = 1;
	}
	
	// 스테이트를 변경한다.
	public UnityEngine.Component			SetState(System.Type newStateType)
	{
		// For every target other than GameRoom, sets bFireFX on the player entity's Event_Script
		// when the entity and its GameObject exist.
		if( newStateType != typeof( GameRoom ) )
		{
			EntityMyself		myself		= EntityMgr.Instance.GetEntityMySelf();
			if( myself != null )
			{
				if( myself.entityGO != null )
				{
					Event_Script	eventScript	= myself.entityGO.GetComponentInChildren<Event_Script>();
					
					if( eventScript )
						eventScript.bFireFX	= true;
				}
			}
		}

		// UIManager's own state switch is started as a coroutine on this component before the
		// state object is replaced.
		StartCoroutine( UIManager.Inst.SetState( newStateType ) );
		NGStatus.s_bInitStatus = false;

		if (newStateType == typeof(GameField)) // 필드는 heap 메모리 부족으로 UI 스킵 기능 사용
		{
			// When re-entering the field, the existing object is kept and re-initialised through
			// Awake, and the battle-related flags are reset. If g is null, null is returned and no
			// new object is created.
			if (currentState != null && CurrentStateType == newStateType) // 전에 있던 필드가 있으면 
			{
				GameField g = currentState.GetComponent<GameField>();
				PreStateType = CurrentStateType;	// 필드에 다시 들어온다 (전투에서 돌아온 것이 아니다)
				if (g != null)
				{
					g.Awake();
					GameField.bGameBattleSceneChange = false;
					GameFieldBattle.bGameBattleCameraMove = true;
					Managers.bCheckFieldArea = false;
				}	
				return g;
			}
			else if (currentState != null)
			{
				UnityEngine.Object.Destroy(currentState);
			}

			PreStateType = CurrentStateType;
			CurrentStateType = newStateType;
			
			// The new object is named after the state type, for example "GameField", and
			// getComponent compares against that name.
			currentState = new GameObject(newStateType.ToString());
			currentState.transform.parent = transform; // gameObject.transform;
			UnityEngine.Component newState = currentState.AddComponent(newStateType);

			return newState;
		}
		else
		{
			if (currentState != null)
			{
				UnityEngine.Object.Destroy(currentState); // 필드가 아닌 경우 바로 날린다. (로비 기준)
			}
			PreStateType = CurrentStateType;
			CurrentStateType = newStateType;
			
			currentState = new GameObject(newStateType.ToString());
			currentState.transform.parent = transform; // gameObject.transform;
			UnityEngine.Component newState = currentState.AddComponent(newStateType);
			return newState;
		}
	}
	
	/// <summary>
	/// Single value that aliases the family zone type so callers can pass it to the short overload.
	/// </summary>
	public enum eZoneChangeType { eZone_Room = (int)ZoneType.FAMILY }
	public void ZoneChange(eZoneChangeType eType, byte byZoneFloorID) { ZoneChange((short)eType, byZoneFloorID); }

	public void ZoneChange(short sZoneID, byte byZoneFloorID)
	{
		System.Type CurSetType = TableHelper.GetZoneClassType(sZoneID);

		if (CurSetType != null)
		{
			// In the same zone only the floor may change, and bDontClear is set. A different zone
			// resets both IDs and, for field zones, first clears the field area object lists.
			if (sCurZoneID == sZoneID)	// 같은존에서의 로딩
			{
				bDontClear = true;
				if (byCurZoneFloorID != byZoneFloorID)
				{
					byCurZoneFloorID = byZoneFloorID;
				}
			}
			else // 다른 존 로딩
			{
				bDontClear = false;
				sCurZoneID = sZoneID;
				byCurZoneFloorID = byZoneFloorID;

				if (CurSetType == typeof(GameField))
				{
					Managers.ClearGameFieldAreaObjLists();
				}
			}

			// Zone 2 with a battle waiting loads PMO_AR_Grave and switches to GameSchedule in
			// place of the table's state and scene. The zone IDs above have already been updated
			// by this point.
			if (sZoneID == 2)
			{
				if (Managers.eventMgr.bBattleWait)
				{
					AssetBundleManager.Instance.LoadScene("PMO_AR_Grave");
					UnityEngine.Component	cmp	= SetState(typeof(GameSchedule));
					return;
				}
			}

			// An empty scene name leaves the state unchanged, as does a zone with no state type in
			// the table.
			string strScene = TableHelper.GetSceneName(sZoneID);
			if(strScene != string.Empty)
			{
				if (strScene == "MyRoom")
				{
					// If a GameRoom already exists, loads Empty and sets curScene to MyRoom by
					// hand instead of loading the MyRoom scene again.
					if (AssetBundleManager.Instance.gameRoom != null)
					{
						AssetBundleManager.Instance.LoadScene("Empty");
						AssetBundleManager.Instance.curScene = "MyRoom";
					}
					else
					{
						AssetBundleManager.Instance.LoadScene(strScene);
					}
				}
				else
				{
					AssetBundleManager.Instance.LoadScene(strScene);
				}
				UnityEngine.Component	cmp	= SetState( CurSetType );
			}
		}

	}

	// 컴포넨트 받아오기
	public UnityEngine.Component		getComponent(string szStateName)
	{
		if( CurrentState != null )
		{
			// Returns the component only when the active object's name matches, for example
			// "GameField" after SetState(typeof(GameField)).
			if( CurrentState.name == szStateName )
				return CurrentComponent;
		}

		return null;
	}
	//===========================================================
	public void OnDestroy()
	{
		// Destroys the state object together with this component.
		UnityEngine.Object.Destroy(currentState);
	}
}
