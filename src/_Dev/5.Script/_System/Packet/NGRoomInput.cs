/*
 * Turns presses on the left and right buttons into walking for a room character while the game
 * room or house state is active. OnLeftRightPress starts or stops a direction and notifies the
 * player. Update accumulates hold time, treating a release within 0.3 s as a click. After that
 * threshold, Update moves the player every frame and keeps this object's x position on the player.
 * RoomInputClear stops walking and resets the shared flags. The player is resolved as the room's
 * selected player first, then the friend-room or own character.
 */
using UnityEngine;

public class NGRoomInput : MonoBehaviour {
    public UIEventListener leftListener;
    public UIEventListener centerListener;
    public UIEventListener rightListener;

    /// <summary>
    /// Reset to 0 on every press and release in OnLeftRightPress, and incremented by Update only
    /// while a direction is active.
    /// </summary>
    public float fPressTime;

    EntityMyself myPlayer;

    public bool bInputPressed = false;

	public enum InputState
	{
		None = 0,
		RightMove,
		LeftMove
	};
	public InputState inputState = InputState.None;

    /// <summary>
    /// True during the first 0.3 s of a hold. When the hold passes that time, Update clears it and
    /// calls ReleasePickedObject once.
    /// </summary>
    bool bClick = false;

    /// <summary>
    /// Static, so it is shared by all instances. True while a direction is held. RoomInputClear
    /// switches to the idle animation only when it is true.
    /// </summary>
    public static bool roomInput = false;

    void Awake()
    {
        // Left and right share one handler, which tells them apart by the pressed object's name.
        leftListener.onPress = OnLeftRightPress;
        rightListener.onPress = OnLeftRightPress;
    }

    // 멀티 캐릭터 게임에서 사용하는 버튼이라 기존방식에서는 myPlayer를 가져올 수 없음 ㅠㅠ
    EntityMyself CheckEntityAndMovable()
    {
		// Returns null without a room. A selected player is returned immediately, with no
		// animation check. A fallback player is returned only if it has no OneTimeAnimationPlay;
		// any RotationAnimationPlay on it is destroyed first.
		if(GameRoom.Inst == null)
			return null;
		
		EntityMyself tempMyPlayer = GameRoom.Inst.GetSelectPlayer();
		if(tempMyPlayer != null)
			return tempMyPlayer;
		
		// 선택된 플레이어가 없으면 기존 방식대로 리턴?!!  
		if(Managers.FriendRoomData.bIsFrienRoom)
		{
			tempMyPlayer = Managers.FriendRoomData.friendMyself;
		}
		else
		{
			tempMyPlayer = EntityMgr.Instance.GetEntityMySelf();
		}
		
        if (tempMyPlayer != null && tempMyPlayer.entityGO != null)
        {
            OneTimeAnimationPlay anim = tempMyPlayer.entityGO.GetComponent <OneTimeAnimationPlay>();

            if (anim == null)
            {
               RotationAnimationPlay rAnim = tempMyPlayer.entityGO.GetComponent<RotationAnimationPlay>();
               if (rAnim != null)
               {
                   Destroy(rAnim);
               }
                return tempMyPlayer;
            }
        }

        return null;
    }

    public void Show(bool bShow)
    {
        gameObject.SetActive(bShow);
    }

    void OnLeftRightPress(GameObject o, bool state)
    {
        if (Managers.Procedure.CurrentStateType != typeof(GameRoom) && Managers.Procedure.CurrentStateType != typeof(GameHouse))
            return;

        // UI 창이 열려있으면 무시
        if (Managers.uiDialog.active)
            return;

        // Pressing a button while a direction is already active stops walking instead of changing
        // direction.
        if (state && inputState != InputState.None)
        {
            RoomInputClear();
            return;
        }

        if (((GameRoom)Managers.Procedure.CurrentComponent).conAnimation.IsRotationAnimationPlay())
            return;

        bool bLeft = false;

        // Only an object named exactly "Left" counts as left; any other name is treated as right.
        if (o.name == "Left")
            bLeft = true;
        else 
            bLeft = false;

        bInputPressed = state;
        
        myPlayer = CheckEntityAndMovable();
        if (myPlayer != null && myPlayer.entityGO)
        {
            if (state)
            {
                roomInput = true;

                if (bLeft)
                {
                    inputState = InputState.LeftMove;
                }
				else 
				{
                    inputState = InputState.RightMove;
                }

                // For the player's own character (invite number -1), the input object moves to the
                // player's x. The fire effect is turned off while walking, and any pending
                // re-enable is cancelled so it cannot fire mid-walk.
                if (myPlayer.m_nInviteNum == -1)
                {
                    gameObject.transform.localPosition = new Vector3(myPlayer.entityGO.transform.localPosition.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);

                    CancelInvoke("triggerFXON");
                    Event_Script explosion = myPlayer.entityGO.GetComponentInChildren<Event_Script>();
                    if(explosion)
                        explosion.bFireFX = false;
                }
            }
            else
            {
                roomInput = false;
                inputState = InputState.None;


                if (myPlayer.m_nInviteNum == -1)
                {
                    gameObject.transform.localPosition = new Vector3(myPlayer.entityGO.transform.localPosition.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);

                    // On release the effect comes back after 0.3 s, unless a new press cancels it
                    // first.
                    Invoke("triggerFXON", 0.3f);
                }
            }

            if (bLeft)
                myPlayer.OnLeftPress(state);
            else
                myPlayer.OnRightPress(state);
        }

        fPressTime = 0.0f;

        myPlayer = null;
    }

    /// <summary>
    /// Does nothing in a friend's room. Always uses the player's own entity, not the selected
    /// player.
    /// </summary>
    void triggerFXON()
    {
        if (Managers.FriendRoomData.bIsFrienRoom)
        {
            return;
        }

        myPlayer = EntityMgr.Instance.GetEntityMySelf();
        if (myPlayer != null && myPlayer.entityGO)
        {
            Event_Script explosion = myPlayer.entityGO.GetComponentInChildren<Event_Script>();
            if (explosion)
                explosion.bFireFX = true;
        }
    }

    void ReleasePickedObject()
    {
        if (GameRoom.Inst != null)
        {
            // -2 is written to clickEntityNum when a hold passes 0.3 s, together with releasing
            // the pet selection.
            GameRoom.Inst.clickEntityNum = -2;
        }

		if (EntityMgr.Instance.petContainer != null) 
		{
			EntityMgr.Instance.petContainer.PetSelectRelease ();
		}

    }
    
    // 캐릭터 좌우 컨트롤 및 상태 ui 관련 기능
    void Update()
    {
        if (Managers.Procedure.CurrentStateType != typeof(GameRoom) && Managers.Procedure.CurrentStateType != typeof(GameHouse))
            return;

        // UI 창이 열려있으면 무시
        if (Managers.uiDialog.active)
            return;
          
		// 버튼을 누른 상태일때만...
		if (inputState != InputState.None)
		{
            // 처음 좌/우 버튼 누르면 0.3초까지는 기다림... 0.3초 안에 손 떼면 캐릭터가 클릭으로 돌아섬....
			fPressTime += Time.deltaTime;
			// Example: at 60 fps, about 18 frames pass before movement starts; releasing earlier
			// leaves the character turned but not walking.
			if (fPressTime < 0.3f)
			{
				bClick = true;
				return;
			}
			else
			{
				if(bClick)
				{
					bClick = false;
					ReleasePickedObject();
				}
			}

            // Walking stops when the pointer leaves both buttons and is not over an object whose
            // lowercase name contains "pet_sng".
            if (UICamera.hoveredObject != leftListener.gameObject &&
                UICamera.hoveredObject != rightListener.gameObject &&
				(UICamera.hoveredObject == null || UICamera.hoveredObject.name.ToLower().Contains("pet_sng") == false))
            {
                RoomInputClear();
                return;
            }
            
			if(EntityMgr.Instance.petContainer != null)
			{
				EntityMgr.Instance.petContainer.UpdatePetSNGPosition();
			}

            // 상태창 움직이기
			if(Managers.Procedure.CurrentStateType == typeof(GameRoom))
			{
				// After a hold of 1 s in the room state, the friend menu is hidden and the
				// conversation bubble moves to the side matching the walking direction.
				if (fPressTime > 1.0f)
				{
					if(UIManager.Inst.ngChangingAppearance && Managers.FriendRoomData.bIsFrienRoom)
					{
						UIManager.Inst.ngChangingAppearance.HideFriendMenu();
						UIManager.Inst.ngChangingAppearance.ShowFurniture(false);
					}

					if (inputState == InputState.LeftMove)
					{
						if(UIManager.Inst.ngStatus)
						{
							if(UIManager.Inst.ngStatus.conversationBubble)
							{
								UIManager.Inst.ngStatus.conversationBubble.LeftPosition();
							}	
						}
					}
					else 
					{
						if (UIManager.Inst.ngStatus)
						{
							if(UIManager.Inst.ngStatus.conversationBubble)
							{
								UIManager.Inst.ngStatus.conversationBubble.RightPosition();
							}	
						}
					}
				}
			}

            // 멀티 캐릭터 게임에서 사용하는 버튼이라 기존방식에서는 myPlayer를 가져올 수 없음 ㅠㅠ
            myPlayer = GameRoom.Inst.GetSelectPlayer();
            if (myPlayer != null)
            {
            }
            else
            {
                // 선택된 플레이어가 없으면 기존방식대로 리턴?!!
                if (Managers.FriendRoomData.bIsFrienRoom)
                {
                    myPlayer = Managers.FriendRoomData.friendMyself;
                }
                else
                {
                    myPlayer = EntityMgr.Instance.GetEntityMySelf();
                }
            }
            
            if (myPlayer != null)
            {
                if (myPlayer.entityGO != null)
                {
                    myPlayer.UpdateRoomMove(inputState);
					
                    gameObject.transform.localPosition = new Vector3(myPlayer.entityGO.transform.localPosition.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
					
                    // 초대 캐릭인 경우는 서로 서로 바라보도록....
                    if (myPlayer.m_nInviteNum > -1)
                    {
                        EntityMyself tempMyPlayer;
                        if (Managers.FriendRoomData.bIsFrienRoom)
                        {
                            tempMyPlayer = Managers.FriendRoomData.friendMyself;
                        }
                        else
                        {
                            tempMyPlayer = EntityMgr.Instance.GetEntityMySelf();
                        }
                        if (tempMyPlayer != null)
                        {
                            if (Camera.main != null)
                            {                              
                                Vector3 lookPos = Camera.main.transform.position;
                                lookPos.y = tempMyPlayer.entityGO.transform.localPosition.y;
                                tempMyPlayer.entityGO.transform.LookAt(lookPos);                                
                            }
                        }
                    }
                }
            }

            myPlayer = null;
        }
    }

	// 좌우 캐릭 버튼으로 걸어다니다가 클릭했을 때..
	public void RoomInputClear()
	{
        // Returns without resetting any state when no movable player is found, so inputState stays
        // as it was.
        EntityMyself tempMyPlayer = CheckEntityAndMovable();
        if (tempMyPlayer == null || tempMyPlayer.entityGO == null)
            return;

	  gameObject.transform.localPosition = new Vector3(tempMyPlayer.entityGO.transform.localPosition.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);	

		// 항상 window쪽으로 캐릭터가 서 있도록...
		// 클릭을 했을때는 무조건 Idle 애니로 바꿔줌...
		
		tempMyPlayer.entityGO.transform.localEulerAngles = new Vector3(0,180f,0);
        
        if (roomInput)
        {
            tempMyPlayer.ActionChange(CharacterCommon.szPlayerIdleAnimation);
        }
        // fPressTime is not reset here; the next press in OnLeftRightPress resets it.
        tempMyPlayer.MySelfState = EntityMyself.ControllerState.none;

        roomInput = false;

		inputState = InputState.None;
		bInputPressed = false;
	}
}
