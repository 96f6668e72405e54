/*
 * Drives a player Rigidbody through a small state machine that FixedUpdate runs each physics tick.
 * The modes are keyboard axes, click-to-move, steering while the left button is held, navmesh path
 * following, and externally driven event moves. OnGUI records mouse events into inputType and
 * FixedUpdate consumes them: a left press arms a 0.25 s timer that switches to mousePressMove, and
 * a release before it fires picks a ground point and starts a click move. MoveToPos steps toward
 * destPosition and clears the state on arrival, while PreCalcForMove turns the body and swings the
 * camera by the same angle. Setup must run (Reset or Start) so the rigidbody, camera, animation
 * and click-effect components and naviPath exist.
 */
using UnityEngine;

public class PMO_CharacterController : MonoBehaviour
{
	public Rigidbody target;
	public float speed = 5f;
	/// <summary>
	/// Divisor applied for walk mode and again for backing up; with speed 5, walking gives 5 / 3.57
	/// ≈ 1.4 units per second.
	/// </summary>
	public float walkSpeedDownscale = 3.57f;

	public float turnSpeed = 2f;
	public float mouseTurnSpeed = 1f;

	/// <summary>
	/// Flipped by the backquote key in Update and only exposed through CameraMode.
	/// </summary>
	bool cameraMode=true;

    /// <summary>
    /// Vertical input whose resulting vector magnitude is at or below this counts as idle, which
    /// zeroes horizontal velocity.
    /// </summary>
    private const float inputThreshold = 0.01f;

	public enum ControllerState {mouseClickMove,mousePressMove, keyboardMove,naviMeshMove, eventMove,eventClick,none};
    /// <summary>
    /// Selects the branch of FixedUpdate's switch; none and keyboardMove both run keyboard
    /// movement.
    /// </summary>
    ControllerState controllerState = ControllerState.none;

    public enum InputState { RButtonClick, LButtonClick, RButtonDown, LButtonDown, RButtonUp, LButtonUp, None};
    /// <summary>
    /// Written by OnGUI; FixedUpdate turns LButtonClick into LButtonDown and LButtonUp into None
    /// after acting on them.
    /// </summary>
    InputState inputType = InputState.None;
	
	#region private memeber variables
	private Vector3 destPosition;
	private bool walking;
	private Camera charCamera;
	private PMO_CameraController cameraCtl;
	private AnimationController animCtl;


    private NavMeshPath naviPath;
    /// <summary>
    /// Index into naviPath.corners of the corner currently walked toward; corner 0 is the start
    /// point.
    /// </summary>
    private int curNaviCorner;
    /// <summary>
    /// Seconds left before the next periodic move packet during navmesh movement; reset to 1 each
    /// time it expires.
    /// </summary>
    private float m_delayNavMovePck = 1f;
	#endregion

    /// <summary>
    /// Destination of the last move packet built; SendMovePck compares new destinations against it.
    /// </summary>
    public int m_dwSocketID;
    public short zoneID;
    public short regionX;
    public short regionZ;
    /// <summary>
    /// Region cell from the previous MoveTick; both start at 0.
    /// </summary>
    public short oldregionX;
    public short oldregionZ;
    public Vector3 vDestPos;

    public InputState InputType
    {
        get
        {
            return inputType;
        }
    }

    public Vector3 DestPosition
    {
        get
        {
            return destPosition;
        }
        set
        {
            destPosition = value;
        }
    }

	public bool CameraMode
	{
		get
		{
			return cameraMode;
		}
	}

    public ControllerState MouseMoveState
    {
        get
        {
            return controllerState;
        }
        set
        {
            controllerState = value;
        }
    }
    void Reset()
	{
		Setup();
	}

	/// <summary>
	/// Camera and animation components are looked up only while charCamera is null, and naviPath is
	/// reallocated on every call.
	/// </summary>
	void Setup()
	{
		if (target == null)
		{
			target = GetComponent<Rigidbody>();
		}
		if (null == charCamera)
		{
			cameraCtl = GetComponent<PMO_CameraController>();
			animCtl = GetComponent<AnimationController>();
			if (cameraCtl)
			{
				charCamera = cameraCtl.camera;
			}
		}
		if (null == mouseFx)
		{
			mouseFx = GetComponent<MouseRClickFx>();
		}

        naviPath = new NavMeshPath();
	}
	
	public Vector3 Forward
	{
		get
		{
			return target.transform.forward;
		}
	}
	public Vector3 Position
	{
		get
		{
			return target.position;
		}
	}

	public Quaternion Rotation
	{
		get
		{
			return target.rotation;
		}
	}

	void Start()
	{
		Setup();
		// Without a Rigidbody the component disables itself so Update and FixedUpdate stop
		// running.
		if (target == null)
		{
			enabled = false;
			return;
		}
		CellDataHelper.InitCellData();
		// Physics must not rotate the body because facing is set directly by PreCalcForMove,
		// PlayerSetPos and FixedUpdate.
		target.freezeRotation = true;
		walking = false;
	}
	/// <summary>
	/// Returns the hit point, or Vector3.zero on a miss; callers treat zero as nothing picked.
	/// </summary>
	Vector3 PickingPos(Ray ray,LayerMask layerMask)
	{
		RaycastHit hitInfo = new RaycastHit();
		Vector3 resultPos = new Vector3();
		if(Physics.Raycast(ray,out hitInfo,Mathf.Infinity,layerMask))
		{
			resultPos = ray.origin+ray.direction * hitInfo.distance;
			return resultPos;
		}
		return Vector3.zero;
	}
	/// <summary>
	/// Like the overload above, but a hit on any layer listed in exceptLayer also yields
	/// Vector3.zero.
	/// </summary>
	Vector3 PickingPos(Ray ray,LayerMask layerMask,int[] exceptLayer)
	{
		RaycastHit hitInfo = new RaycastHit();
		Vector3 resultPos = new Vector3();
		if(Physics.Raycast(ray,out hitInfo,Mathf.Infinity,layerMask))
		{
			foreach(int layer in exceptLayer)
			{
				if(hitInfo.transform.gameObject.layer == layer)
				{
					return Vector3.zero;
				}
			}
			resultPos = ray.origin+ray.direction * hitInfo.distance;
			return resultPos;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Called by name through Invoke 0.25 s after a left press; CancelInvoke on release or
	/// EventMove stops it.
	/// </summary>
	void MousePressMove()
	{
		controllerState = ControllerState.mousePressMove;
	}

    /// <summary>
    /// Turns only when the flattened heading differs by more than 1.5 degrees. The camera orbits
    /// the character by the signed angle so their relative view is kept. For a destination directly
    /// to the right, Quaternion.Angle gives 90 and the positive dot with right flips it to -90.
    /// </summary>
    void PreCalcForMove(Vector3 vDest)
    {
        
        if (vDest!=target.transform.position)
        {
            Vector3 direction = vDest-target.transform.position;
            direction.y = 0;
            Vector3 normalDirVec = direction.normalized;
            Quaternion lookRotation = Quaternion.LookRotation( normalDirVec );
            float angle = Quaternion.Angle(target.transform.rotation,lookRotation);
            if (Mathf.Abs(angle) > 1.5f)
            {
                Vector3 cross = target.transform.right;
                if (Vector3.Dot(normalDirVec,cross)>0)
                {
                    angle *= -1;
                }
                charCamera.transform.RotateAround(target.transform.position,target.transform.up,angle);
                target.transform.rotation = lookRotation;
            }
        }
    }

    bool IsArrived(Vector3 movement,float epsilon)
    {
        // Height is ignored: movement (0.3, 5, -0.2) with epsilon 0.4 counts as arrived.
        if (-epsilon < movement.x && movement.x < epsilon && -epsilon < movement.z && movement.z < epsilon)
        {
            return true;
        }
        return false;
    }

    public void MoveToPosNaviMesh(Vector3 vDest)
    {
        // CalculatePath fills naviPath, and walking starts at corner 1 because corner 0 is the
        // start.
        if (NavMesh.CalculatePath(target.position,vDest,NavMesh.AllAreas,naviPath))
        {
            curNaviCorner = 1;
            controllerState = ControllerState.naviMeshMove;
            // The final corner is pulled 1.5 units back toward the one before it, so corners
            // (0,0,0),(10,0,0) end at (8.5,0,0).
            Vector3 spareCorner = naviPath.corners[naviPath.corners.Length - 2] - naviPath.corners[naviPath.corners.Length - 1];
            Vector3 delta = naviPath.corners[naviPath.corners.Length - 1] + spareCorner.normalized * 1.5f;
            naviPath.corners[naviPath.corners.Length - 1] = delta;
            destPosition = naviPath.corners[curNaviCorner];
            PreCalcForMove(destPosition);
            // Takes the first step immediately instead of waiting for the next FixedUpdate.
            bool moveOK = MoveToPos(vDest);
        }
    }

    public void EventMove(Vector3 vDest,float fSpeed)
    {
        // Stops a pending press-move from overriding the scripted move; the passed speed stays in
        // the speed field afterward.
        CancelInvoke("MousePressMove");
        destPosition = vDest;
        speed = fSpeed;
        controllerState = ControllerState.eventMove;
    }

    public bool IsArrived()
    {
        // Any active state, including mousePressMove, counts as not arrived.
        if (controllerState == ControllerState.none)
        {
            return true;
        }

        return false;
    }

	#region move control
	/// <summary>
	/// Returns false when a direct move ends. In navmesh mode it returns true even on the tick the
	/// last corner is reached.
	/// </summary>
	bool MoveToPos(Vector3 vDest)
	{
        float fSpeed;
        if (walking)
        {
            fSpeed = speed / walkSpeedDownscale;
        }
        else
        {
            fSpeed = speed;
        }
        Vector3 movement = destPosition - target.transform.position;
        if (controllerState == ControllerState.naviMeshMove)
        {
            // Navmesh corners use a 0.4 arrival radius against 0.35 for direct moves.
            if (!IsArrived(movement, 0.4f))
            {
                target.MovePosition(target.position + movement.normalized * fSpeed * Time.deltaTime);
            }
            else
            {
                if (curNaviCorner == naviPath.corners.Length - 1)
                {
                    controllerState = ControllerState.none;
                    naviPath.ClearCorners();
                }
                else
                {
                    // Advancing, turning and stepping in the same tick avoids a one-tick pause at
                    // each corner.
                    destPosition = naviPath.corners[++curNaviCorner];
                    PreCalcForMove(destPosition);
                    movement = destPosition - target.transform.position;
                    target.MovePosition(target.position + movement.normalized * fSpeed * Time.deltaTime);
                }
            }
            // While following a path, the current position is reported roughly once per second of
            // movement.
            m_delayNavMovePck -= Time.deltaTime;
            if (m_delayNavMovePck < 0)
            {
                m_delayNavMovePck = 1f;
                SendMovePck(target.position);
            }
        }
        else
        {
            
            // The vector from a point 3.8·deltaTime along the heading to vDest; a non-positive dot
            // with movement means vDest is no longer ahead.
            Vector3 vCalcErrorFollow = vDest - (target.transform.position + movement.normalized * 3.8f * Time.deltaTime);
            if (Vector3.Dot(movement, vCalcErrorFollow) > 0 && !IsArrived(movement, 0.35f))
            {
                target.MovePosition(target.position + movement.normalized * fSpeed * Time.deltaTime);
            }
            else
            {
                // Press-move stays active after arrival because the held button sets a fresh
                // destination each tick.
                if (controllerState != ControllerState.mousePressMove)
                {
                    controllerState = ControllerState.none;
                }
                return false;
            }
        }

        return true;
	}
	/// <summary>
	/// Click effects are cleared every keyboard tick; the vertical axis moves along forward, and
	/// turning is done in FixedUpdate.
	/// </summary>
	void UpdateKeyBoardMove()
	{
		float fSpeed;
		mouseFx.DestoryClickFX();
		mouseFx.DestoryMoveFX();
		mouseFx.DestroyTargetFX();

		Vector3 moveInput = Input.GetAxis("Vertical") * target.transform.forward;
		if(walking)
		{
			fSpeed = speed/walkSpeedDownscale;
		}
		else
		{
			fSpeed = speed;
		}
		if (Input.GetAxis("Vertical") < 0)
		{
			// Backing up divides again, so walking backward at speed 5 gives 5 / 3.57 / 3.57 ≈
			// 0.39.
			fSpeed /= walkSpeedDownscale;
		}
		if (moveInput.magnitude > inputThreshold)
		{
			target.MovePosition(target.position + moveInput.normalized * fSpeed * Time.deltaTime);
		}
		else
		{
			// Vertical velocity is kept so gravity keeps acting when there is no input.
			target.velocity = new Vector3(0, target.velocity.y, 0);
		}
	}
	void UpdateMouseClickMove()
	{
		// Pressing a movement key cancels the click move before this tick's step.
		if(Input.GetButtonDown("Vertical") || Input.GetButtonDown("Horizontal"))
		{
			controllerState = ControllerState.none;
		}
		else
		{
			bool moveOK =MoveToPos(destPosition);
            SendMovePck(destPosition);
		}
	}
	void UpdateMousePressMove()
	{
		if(InputType == InputState.LButtonDown)
		{
			// The first tick without a camera only falls back to Camera.main and moves nothing.
			if(!charCamera)
			{

				charCamera= Camera.main;
				return;
			}
			else
			{
                // The cursor ray is intersected with a horizontal plane at the character's height.
                Ray viewingRay = charCamera.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y,-charCamera.transform.position.z));
				Plane xzPlane = new Plane();
				xzPlane.SetNormalAndPosition(Vector3.up,target.position);
				float enter =0.0f;
				if (xzPlane.Raycast(viewingRay, out enter))
				{
					destPosition = viewingRay.origin + viewingRay.direction * enter;
					PreCalcForMove(destPosition);
                    // On level index 4 or that named level, a point 3 units past the picked spot
                    // is passed to CellDataHelper.IsMovable, which writes destPosition. Elsewhere
                    // the destination becomes a free spot about one unit ahead, so the cursor only
                    // sets facing through PreCalcForMove.
                    if (Application.loadedLevel == 4 || Application.loadedLevelName == "PMO_Field_02")
                    {
                        bool moveOk = CellDataHelper.IsMovable(target.position, destPosition + target.transform.forward*3, out destPosition);
                    }
                    else
                    {
                        destPosition = FindClosePosition(target.position+target.transform.forward);
                    }
					mouseFx.DestoryClickFX();
					mouseFx.DestroyTargetFX();
					mouseFx.DrawMoveFX(transform);

					bool moveOK = MoveToPos(destPosition);
                    SendMovePck(destPosition);

				}
			}
		}
	}

    /// <summary>
    /// NavMesh.Raycast returns true when blocked. Offsets along right are tried in the order 0,
    /// +0.18 up to +0.9, then -0.18 up to -0.72, and the first clear one is returned. If none is
    /// clear, the stop point of the first blocked probe is returned.
    /// </summary>
    Vector3 FindClosePosition(Vector3 pos)
    {
        Vector3 changePos = pos;
        Vector3 srcPos = pos;
        NavMeshHit hit;
        Vector3 correctPos = new Vector3();
        bool firstFind = true;
        bool succeed = false;
        for (int i = 0; i < 10; ++i)
        {
            if (NavMesh.Raycast(target.position, changePos, out hit, CharacterCommon.WalkableMask))
            {
                if (firstFind)
                {
                    correctPos = hit.position;
                    firstFind = false;
                }
                if (i < 5)
                {
                    changePos = changePos + target.transform.right * 0.18f;
                }
                else if (i == 5)
                {
                    changePos = srcPos - target.transform.right * 0.18f;
                }
                else
                {
                    changePos = changePos - target.transform.right * 0.18f;
                }
            }
            else
            {
                succeed = true;
                break;
            }
        }
        if (succeed)
        {
            return changePos;
        }
        else
        {
            return correctPos;
        }
    }

	#endregion
	
	void Update()
	{
		// Key toggles live in Update because GetKeyDown is only reliable per rendered frame.
		if(Input.GetKeyDown("r"))
		{
			walking = !walking;
		}
		if(Input.GetKeyDown("`"))
		{
			cameraMode = ! cameraMode;
		}
	}

	void FixedUpdate()
    {
		// Event states skip turning and mouse handling; eventClick holds still until OnGUI sees a
		// mouse up.
		if(controllerState == ControllerState.eventMove || controllerState == ControllerState.eventClick)
		{
			if(controllerState == ControllerState.eventMove)
				MoveToPos(destPosition);
			return;
		}
			float fRotateAngle;
			// With the middle button held, mouse X turns the character; otherwise the horizontal
			// axis does.
			if (Input.GetMouseButton(2))
			{
				fRotateAngle = Input.GetAxis("Mouse X") * mouseTurnSpeed * Time.deltaTime;
			}
			else
			{
				fRotateAngle = Input.GetAxis("Horizontal") * turnSpeed * Time.deltaTime;
			}
			target.transform.Rotate( target.transform.up, fRotateAngle );

		// A press arms press-move after 0.25 s; LButtonDown lets UpdateMousePressMove act once the
		// state switches.
		if(InputType == InputState.LButtonClick)
		{
			inputType = InputState.LButtonDown;
			Invoke("MousePressMove",0.25f);
		}
		else if(inputType ==InputState.LButtonUp)
		{
			inputType = InputState.None;
			// A release before the timer fired is a click; a release after it ends press-move.
			if(controllerState != ControllerState.mousePressMove)
			{

                if (!charCamera)
                {
                    return;
                }
                Ray viewingRay = charCamera.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -charCamera.transform.position.z));
                destPosition = PickingPos(viewingRay, CharacterCommon.POCOMask | CharacterCommon.POCXMask);
				// Vector3.zero from PickingPos means the ray hit nothing in the two masks.
				if (destPosition != Vector3.zero)
				{
                    if (Application.loadedLevel == 4 || Application.loadedLevelName == "PMO_Field_02")
                    {
                        bool moveOk = CellDataHelper.IsMovable(target.position, destPosition, out destPosition);
                    }
                    else
                    {
                        NavMeshHit hit;
                        // If the straight navmesh line is blocked, the target is leveled to the
                        // character's height and replaced by the point where the ray stopped.
                        if (NavMesh.Raycast(target.position, destPosition, out hit, CharacterCommon.WalkableMask))
                        {
                            destPosition.y = target.position.y;
                            bool forDebug = NavMesh.Raycast(target.position, destPosition, out hit, CharacterCommon.WalkableMask);
                            destPosition = hit.position;
                        }

                    }
					mouseFx.DrawClickFX(destPosition);
					controllerState = ControllerState.mouseClickMove;

                    
					PreCalcForMove(destPosition);
				}
				else
				{
					controllerState = ControllerState.none;
				}
			}
			else
			{
				controllerState = ControllerState.none;
			}
			// Cancelling here keeps a short click from later turning into press-move.
			CancelInvoke("MousePressMove");

		}
		     
		switch (controllerState)
		{
			case ControllerState.keyboardMove:
            case ControllerState.none:
				animCtl.controllerState = AnimationController.ControllerState.IDLE;
				UpdateKeyBoardMove();
				break;
			case ControllerState.mouseClickMove:
			// walking picks WALK over RUN for every moving state.
			animCtl.controllerState = walking?AnimationController.ControllerState.WALK:AnimationController.ControllerState.RUN;
				UpdateMouseClickMove();
				break;
			case ControllerState.mousePressMove:
			animCtl.controllerState = walking?AnimationController.ControllerState.WALK:AnimationController.ControllerState.RUN;
				UpdateMousePressMove();
				break;
            case ControllerState.naviMeshMove:
			animCtl.controllerState = walking?AnimationController.ControllerState.WALK:AnimationController.ControllerState.RUN;
                bool naviMoveOK = MoveToPos(destPosition);
                SendMovePck(destPosition);
                break;

			case ControllerState.eventMove:
                MoveToPos(destPosition);
                break;
		}
	}
	MouseRClickFx mouseFx;
	/// <summary>
	/// Only the latest mouse event per button survives until the next FixedUpdate reads inputType.
	/// </summary>
	void OnGUI()
	{
		if(controllerState == ControllerState.eventClick)
		{
			if(Event.current.type == EventType.MouseUp)
			{
					// In eventClick mode any mouse button's release ends the event and clears
					// pending input.
					controllerState = ControllerState.none;
					inputType = InputState.None;
			}
			return;
		}
		if(Event.current.isMouse)
		{
			if(Event.current.button == 0) //left
			{
				if(Event.current.type == EventType.MouseDown)
				{
					inputType = InputState.LButtonClick;
				}
				if(Event.current.type == EventType.MouseUp)
					inputType = InputState.LButtonUp;
			}
			else if(Event.current.button ==1) //right
			{
				if(Event.current.type == EventType.MouseDown)
				{
					inputType = InputState.RButtonClick;
				}
				if(Event.current.type == EventType.MouseUp)
					inputType = InputState.RButtonUp;
			}

		}

        // Region tracking runs on every OnGUI call, not per physics tick.
        MoveTick();
	}

    public void MoveTick()
    {
        // Cells are 32 units wide and the cast truncates toward zero: x = 70 gives 2, and x = -10
        // gives 0.
        regionX = (short)(target.transform.position.x / 32);
        regionZ = (short)(target.transform.position.z / 32);

        if (regionX!=oldregionX || regionZ!=oldregionZ)
        {
            // No region packet is built while either previous cell coordinate is 0 or negative,
            // which includes the first change from the initial zeros.
            if (oldregionX>0 && oldregionZ>0)
            {
                sendPck_userRegion pck = new sendPck_userRegion();
                pck.x = regionX;
                pck.z = regionZ;
            }
            oldregionX = regionX;
            oldregionZ = regionZ;
        }
    }

    public void SendMovePck(Vector3 vDest)
    {
        
        // Destinations within 0.5 units of the last one are skipped, so per-tick calls with an
        // unchanged target build no new packet.
        if ((vDestPos - vDest).magnitude > 0.5f)
        {
            vDestPos = vDest;
            sendPck_userMove pck_Move = new sendPck_userMove();
            pck_Move.byAfterMove = 0;
            pck_Move.byType = 0;
            pck_Move.FromX = target.transform.position.x;
            pck_Move.FromY = target.transform.position.y;
            pck_Move.FromZ = target.transform.position.z;
            pck_Move.toX = vDest.x;
            pck_Move.toY = vDest.y;
            pck_Move.toZ = vDest.z;
            pck_Move.fSpeed = speed;
            pck_Move.fYaw2D = rotYaw2d(vDest);
        }
    }

    public void PlayerSetPos(float fYaw2D, float targetX, float targetY, float targetZ)
    {
        // Sets the transform directly, bypassing MovePosition.
        target.transform.position = new Vector3(targetX, targetY, targetZ);
        // Quaternion.AngleAxis reads fYaw2D in degrees around world up.
        target.transform.rotation = Quaternion.AngleAxis(fYaw2D, Vector3.up);
    }

    public float rotYaw2d(Vector3 vDest)
    {
        Vector3 vDestY0 = vDest;
        Vector3 vMyY0 = target.transform.position;
       Vector3 vDiff = (vDestY0 - vMyY0);
        // Returns radians from Atan2 of the negated flat direction, ignoring height; a destination
        // along +x gives Atan2(-1, -0) = -π/2.
        return (float)System.Math.Atan2(-vDiff.normalized.x, -vDiff.normalized.z);
    }
}
