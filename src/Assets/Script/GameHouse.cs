/*
 * Runs the house scene as a two-state loop. In Load it waits for level loading to finish, sets up
 * the house owner (the local character, or a friend's when visiting), applies shaders to the house
 * model, builds a child camera and selects the owner. In None it turns a left-mouse press and
 * release on the same character into a selection change, ticks the selected character in Update
 * and FixedUpdate, and refreshes repeat animations for the owner and the invited characters. Inst
 * points to the live component from Awake until OnDestroy, and GoMyHouse loads the stored scene
 * and switches the procedure state to this class.
 */
using UnityEngine;

public class GameHouse : MonoBehaviour 
{
    public enum State
    {
        Load,
        None
    }
    private bool bInit = false;
    private static GameHouse instance;    

    /// <summary>
    /// Holds the invite number of the character picked at mouse press, so the release can be
    /// checked against it; -2 means no pending press.
    /// </summary>
    public int clickEntityNum = -2;

    /// <summary>
    /// Scene loaded by GoMyHouse; after the player's own house loads it is replaced with the
    /// current scene name.
    /// </summary>
    public static string strSceneName = "MyHouse_01";


    public ConAnimation conAnimation;
    public static GameObject houseCharacter;
	
    /// <summary>
    /// Character the camera follows and that receives Tick and MoveTick when it is not the local
    /// player entity.
    /// </summary>
    private EntityMyself selectEntity;
    private GameHouseCamera gameHouseCamera;
    private EntityMyself houseOwner;
    /// <summary>
    /// Starts as Load, the enum's first member, so the setup branch runs every frame until it
    /// succeeds and sets None.
    /// </summary>
    private State state;

    public static GameHouse Inst
    {
        get
        {
            return instance;
        }
    }

    void Init()
    {
        if (bInit)
            return;
        bInit = true;
    }

    void Awake()
    {
        instance = this;
        conAnimation = new ConAnimation();        
    }

	// Use this for initialization
	void Start () {
    }

    void OnDestroy()
    {   
        instance = null;
        gameHouseCamera = null;
        selectEntity = null;

        // Turns the owner's input back on and drops this scene's camera from it, so the entity is
        // not left without input or holding a camera that is being destroyed.
        if (houseOwner != null)
        {
            houseOwner.bInputCheck = true;
            houseOwner.commonCamera = null;
           
            houseOwner = null;
        }
    }

	// Update is called once per frame
	void Update () {

        switch (state)
        {
            case State.Load:
                {
                    // Setup is retried each frame while a level is still loading; until then
                    // nothing else in Update runs.
                    if (AssetBundleManager.Instance.IsLoadingLevel == false)
                    {

                        if(Managers.FriendRoomData != null && Managers.FriendRoomData.bIsFrienRoom == true)
                        {
                            if (UIManager.Inst.ngStatus)
                            {
                                UIManager.Inst.ngStatus.SetFriendRoom(true);
                            }
                        }
                        
                        GameObject playerGo = GameObject.Find("Player");
                        if (playerGo)
                        {
                            Destroy(playerGo);
                        }                        

                        // In a friend room the owner is the friend's character; otherwise it is
                        // the local player entity from EntityMgr.
                        if (Managers.FriendRoomData.bIsFrienRoom == true)
                        {
                            houseOwner = Managers.FriendRoomData.friendMyself;

                        }
                        else
                        {
                            houseOwner = EntityMgr.Instance.GetEntityMySelf();
                        }
       
                                            

                        // With no owner the state stays Load, so the whole setup repeats next
                        // frame.
                        if (houseOwner != null)
                        {
                            houseOwner.IsShapeLoad = true;                    
                            houseOwner.OnCharacterStateChanged();

                            houseOwner.PlayerPosSetting();
                            houseOwner.SettingRigidbody();
                            // Gravity on and rotation frozen keep the character upright under
                            // physics.
                            houseOwner.target.useGravity = true;
                            houseOwner.target.constraints = RigidbodyConstraints.FreezeRotation;

                            SetEditorShader();

                            // The camera must exist before SetSelectPlayer, which calls
                            // gameHouseCamera.SetTarget.
                            MakeHouseCamera();

                            // The owner takes SetSelectPlayer's first branch: owner input on, send
                            // button hidden, camera aimed at the owner.
                            SetSelectPlayer(houseOwner);
                            houseOwner.commonCamera = gameHouseCamera.myCam;         

                            // Ends the fade started by SceneInfoStart in GoMyHouse.
                            UIManager.Inst.ngEventFade.SceneInfoEnd();        
                            state = State.None;

                            // Only the player's own house scene is remembered, so GoMyHouse does
                            // not reload a friend's house.
                            if (Managers.FriendRoomData.bIsFrienRoom == false)
                                strSceneName = AssetBundleManager.Instance.curScene;
                                                       
                        }
                        

                    }

                    

                    break;
                }
            case State.None:
                {                                        
                    // A selection happens only if press and release land on the same character.
                    // Example: a press on invite number 3 stores 3; a release over invite number 5
                    // fails the equality test and nothing is selected.
                    if (Input.GetMouseButtonDown(0))
                    {
                        if (!IsClickUI())
                        {
                            EntityMyself ent = EntityMgr.Instance.GetPickingPlayer();
                            if (ent != null)
                            {                     
                                clickEntityNum = ent.m_nInviteNum;
                            }
                            else
                            {
                                clickEntityNum = -2;
                            }
                        }
                    }
                    if (Input.GetMouseButtonUp(0))
                    {
                        if (!IsClickUI())
                        {
                            // Any stored number above the -2 sentinel counts as a press on a
                            // character; presses on UI or empty space leave -2.
                            if (clickEntityNum > -2)
                            {
                                EntityMyself ent = EntityMgr.Instance.GetPickingPlayer();
                                if (ent != null)
                                {
                                    if (clickEntityNum == ent.m_nInviteNum)
                                    {
                                        if (ent == houseOwner)
                                            SetSelectPlayer(houseOwner);
                                        else
                                            SetSelectPlayer(ent);
                                    }
                                }
                            }
                        }
                        // Reset after every release, including releases over UI.
                        clickEntityNum = -2;
                    }

                    else if (selectEntity != null)
                    {
                        // Tick is skipped in frames with a button release and for the entity
                        // EntityMgr reports as the local player.
                        if (EntityMgr.Instance.GetEntityMySelf() != selectEntity)
                        {
                            selectEntity.Tick();
                        }
                    }
                

                    if (houseOwner != null)
                    {
                        houseOwner.updateAniRepeat();
                    }

                    // Null entries in the invite dictionary are skipped.
                    foreach (EntityMyself inviteEntity in EntityMgr.Instance.dicInviteChar.Values)
                    {
                        if (inviteEntity == null)
                            continue;

                        inviteEntity.updateAniRepeat();
                    }
                  
                    break;
                }
        }

	}

    public void FixedUpdate()
    {
        if (selectEntity != null)
        {
            // Same local-player exclusion as the Tick in Update, but for movement on the physics
            // step.
            if (EntityMgr.Instance.GetEntityMySelf() != selectEntity)
            {
                selectEntity.MoveTick();
            }
        }
    }

    void OnGUI()
    {
        // OnGUI can run several times per frame, once per GUI event, and each call is forwarded.
        EntityMgr.Instance.PlayerInputEvent();
    }

    /// <summary>
    /// Looks up the house object's name in the HouseCamera table by family rank: the friend's rank
    /// in a friend room, the player's own otherwise. Keeps "MyHouse_01" when there is no row or no
    /// friend data, then applies ShaderSetting to that object's MeshRenderers if the object is
    /// found.
    /// </summary>
    void SetEditorShader()
    {
        string houseName = "MyHouse_01";

        GameTableStruct.HOUSECAMERA_TABLE housecameraInfo = null;
        if (Managers.FriendRoomData.bIsFrienRoom == true)
        {
            if(Managers.FriendRoomData.data != null)
            {
                if (Managers.table.m_tbl_HouseCamera.TryGetValue(Managers.FriendRoomData.data.byFamilyRank, out housecameraInfo))
                {
                    houseName = housecameraInfo.szScene;
                }           
            }                 
            
        }
        else
        {
            if (Managers.table.m_tbl_HouseCamera.TryGetValue(Managers.FamilyData.FamilyRank, out housecameraInfo))
            {
                houseName = housecameraInfo.szScene;
            }
        }

        GameObject houseGO = GameObject.Find(houseName);
        if (houseGO)
        {
            Managers.ShaderSetting<MeshRenderer>(houseGO);            
        }
    }

    public GameHouseCamera GetGameHouseCamera()
    {
        return gameHouseCamera;
    }

    public Camera GetCamera()
    {
        // Valid only after setup has created the camera.
        return gameHouseCamera.myCam;
    }

    void MakeHouseCamera()
    {
        GameObject cameraGo = new GameObject("HouseCamera");
        // Parenting the camera to this object ties its lifetime to the house scene object.
        cameraGo.transform.parent = this.gameObject.transform;
        gameHouseCamera = cameraGo.AddComponent<GameHouseCamera>();
        gameHouseCamera.InitCamera();
        

    }

    /// <summary>
    /// A null entity or the owner reselects the owner and enables owner input. A different
    /// non-owner stops the old and new selections, disables owner input and shows the send button
    /// with the entity's AniRepeat flag. Reselecting the current non-owner returns before
    /// retargeting the camera.
    /// </summary>
    public void SetSelectPlayer(EntityMyself entity)
    {
        if (entity == null || entity == houseOwner)
        {
            if (selectEntity != null)
            {
                // Stops the outgoing selection and refreshes its animation so it does not keep
                // moving after deselection.
                selectEntity.StopMove();
                selectEntity.AnimationUpdate();
            }

            selectEntity = houseOwner;
            EntityMgr.Instance.InputType = EntityMgr.InputState.None;
            houseOwner.bInputCheck = true;
            UIManager.Inst.ngSendButton.ShowButton(false, false);
        }
        else if (entity != selectEntity)
        {
            if (selectEntity != null)
            {
                selectEntity.StopMove();
                selectEntity.AnimationUpdate();                
            }


            selectEntity = entity;
            selectEntity.StopMove();
            EntityMgr.Instance.InputType = EntityMgr.InputState.None;
            houseOwner.bInputCheck = false;
            UIManager.Inst.ngSendButton.ShowButton(true, selectEntity.AniRepeat);

        }
        else
            return;

        // SetTarget also moves the camera to a fixed offset from the new target and resets its
        // distance.
        gameHouseCamera.SetTarget(selectEntity.entityGO.transform);
    }

    public EntityMyself GetSelectPlayer()
    {
        return selectEntity;
    }

    /// <summary>
    /// Clicks count as UI clicks in any of these cases: a UI flag is set, the pet-position window
    /// is open, an ending is playing, the last NGUI hit was any collider other than ngRoomInput, or
    /// the appearance window is open.
    /// </summary>
    bool IsClickUI()
    {
        if (UIManager.Inst.bShowUI)
            return true;
        if (UIManager.Inst.ngPetPosition)
        {
            if (UIManager.Inst.ngPetPosition.gameObject.activeSelf)
                return true;
        }

        if (UIManager.Inst.ngEndingCollider)
        {
            if (UIManager.Inst.ngEndingCollider.IsEnding())
                return true;
        }

        if ((UICamera.lastHit.collider != null) && (UIManager.Inst.ngRoomInput.transform != UICamera.lastHit.transform))
        {
            return true;
        }

        if (UIManager.Inst.ngChangingAppearance.ChangeWnd.activeSelf)
            return true;

        return false;
    }

    /// <summary>
    /// Hides the send button, detaches and disables the camera, and releases the owner with input
    /// restored and its camera reference cleared.
    /// </summary>
    public void Clear()
    {
        UIManager.Inst.ngSendButton.ShowButton(false, false);
        gameHouseCamera.targetTf = null;
        gameHouseCamera.enabled = false;
        selectEntity = null;

        houseOwner.bInputCheck = true;
        houseOwner.commonCamera = null;
        houseOwner = null;
    }

    public static void GoMyHouse()
    {
        Managers.Procedure.sCurZoneID = 0;                
        // Clearing curScene before LoadScene means the name recorded in Update comes from this
        // load.
        AssetBundleManager.Instance.curScene = string.Empty;
        AssetBundleManager.Instance.LoadScene(strSceneName);
        // Switching the procedure state to GameHouse brings back a component whose state starts at
        // Load.
        Managers.Procedure.SetState(typeof(GameHouse));

        Managers.FamilyData.dwCurSchedule = 90001;
        UIManager.Inst.ngEventFade.SceneInfoStart();
    }

    
}
