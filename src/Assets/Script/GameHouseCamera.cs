/*
 * Third-person camera for the house scene. InitCamera adds the Camera, GUILayer and NGUI UICamera
 * components, and SetTarget attaches the camera to a character. Each Update computes a smoothed
 * position at targetDistance from the target, with height from the sine of an angle, and hides
 * colliders on the line between camera and target; LateUpdate applies that position and aims at
 * the target raised by charLookAtHeight. HouseZoom switches between fixed presets and a rank-based
 * table preset, which can enter a free mode that holds the camera's z fixed. Both modes lock x to
 * the target's x.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameHouseCamera : MonoBehaviour
{
    private const float HOUSE_INIT_DIST = 4.0f;
    private const float HOUSE_ZOOMIN_DIST = 2.5f;
    private const float HOUSE_ZOOMIN_DIST_DEEP = 1.5f;

    private const float LOOKAT_HEIGHT_DEFAULT = 1.0f;
    private const float LOOKAT_HEIGHT_ZOOMIN = 1.0f;
    private const float LOOKAT_HEIGHT_ZOOMIN_DEEP = 1.0f;

    private const float OFFSET_HEIGHT_DEFAULT = 1.0f;
    private const float OFFSET_HEIGHT_ZOOMIN = 1.0f;
    private const float OFFSET_HEIGHT_ZOOMIN_DEEP = 1.0f;    

    private const float MAX_FREEZE_Z = 9.1f;
    /// <summary>
    /// Z threshold: in zoom state 3, a target below it switches the camera to free mode.
    /// </summary>
    private const float HOUSE_TRIGGER_Z = 125.0f;

    public bool bTest = false;
    public bool bHouseZoomIn = false;

    public float minDistance = 3.0f;
    public float maxDistance = 20.0f;
    public float charLookAtHeight = 0.8f;
    public float cameraHeightOffset = 0.1f;

    public float targetDistance = 7.0f;
    

    public float nearAngle = 36.7f;
    public float farAngle = 36.9f;
    public float fAngle = 36.8f;

    public Transform targetTf;
    public Camera myCam;
    /// <summary>
    /// Objects disabled by the current hide check; they are reactivated at the start of the next
    /// check.
    /// </summary>
    private List<GameObject> CamHideObjList = new List<GameObject>();

    /// <summary>
    /// Computed in Update by DistanceUpdate and applied in LateUpdate, after characters have moved.
    /// </summary>
    Vector3 vecPosition;

    public bool camAround = false;
    

    void Start()
    {           
    }

    /// <summary>
    /// Fixed 3-degree elevation used by every zoom state except 3. Example: targetDistance 4 gives
    /// height sin(3°)*4 ≈ 0.21, plus cameraHeightOffset 1 ≈ 1.21 above the target.
    /// </summary>
    private float CurAngle
    {       
        get
        {
            return 3.0f;
        }
    }

    void Update()
    {
        DistanceUpdate();
        CheckHideObject();
    }

  

    void LateUpdate()
    {
        // Position and aim are held while a level loads and until a target exists.
        if (AssetBundleManager.Instance.IsLoadingLevel)
            return;

        if (targetTf == null)
            return;


        this.gameObject.transform.localPosition = vecPosition;

        this.gameObject.transform.LookAt(new Vector3(targetTf.position.x, targetTf.position.y + charLookAtHeight, targetTf.position.z));
    }

    /// <summary>
    /// Resets to the 4-unit starting distance and aims at the target at once, so the first frame is
    /// already looking at it.
    /// </summary>
    public void Init()
    {
        targetDistance = HOUSE_INIT_DIST;
        DistanceUpdate();

        this.gameObject.transform.LookAt(new Vector3(targetTf.position.x, targetTf.position.y + charLookAtHeight, targetTf.position.z));
    }

    public void SetTarget(Transform _Target)
    {
        targetTf = _Target;
        // Offset (0, 5, -5) gives DistanceUpdate a starting direction from target to camera.
        this.gameObject.transform.localPosition = targetTf.position + new Vector3(0, 5.0f, -5.0f);
        Init();
    }

    public void InitCamera()
    {
        myCam = this.gameObject.AddComponent<Camera>();
        GUILayer guiLayer = this.gameObject.AddComponent<GUILayer>();
        UICamera uiCamera = this.gameObject.AddComponent<UICamera>();
        // The UICamera receives events only from the "MCNGUI" layer.
        uiCamera.eventReceiverMask = 1 << LayerMask.NameToLayer("MCNGUI");

        this.gameObject.transform.localPosition = Vector3.zero;
        this.gameObject.tag = "MainCamera";
        myCam.nearClipPlane = 0.3f;
        myCam.farClipPlane = 150.0f;
        myCam.fieldOfView = 50.0f;
        myCam.clearFlags = CameraClearFlags.SolidColor;
        myCam.backgroundColor = Color.black;

        // NameToLayer returns -1 for an unknown layer; the & 0x1f keeps the shift in the 0–31
        // range.
        myCam.cullingMask &= ~(1 << (LayerMask.NameToLayer("GUI") & 0x1f));
        myCam.cullingMask &= ~(1 << (LayerMask.NameToLayer("MiniMap") & 0x1f));

        // Overrides the field defaults with house values; the black background is set again
        // afterward.
        HouseCameraSetting();

        myCam.backgroundColor = Color.black;
    }    

    /// <summary>
    /// A linecast reports only the first hit, and one started inside a collider does not hit it, so
    /// casting from both ends hides up to two blockers per frame.
    /// </summary>
    public void CheckHideObject()
    {
        if (CamHideObjList.Count > 0)
        {
            for (int i = 0; i < CamHideObjList.Count; i++)
            {
                CamHideObjList[i].SetActive(true);
            }
            CamHideObjList.Clear();
        }

        RaycastHit hit;

        if (Physics.Linecast(this.gameObject.transform.position, targetTf.position, out hit, CharacterCommon.CharCoverObjHideMask))
        {
            CamHideObjList.Add(hit.collider.gameObject);
            hit.collider.gameObject.SetActive(false);
        }

        RaycastHit hit2;

        if (Physics.Linecast(targetTf.position, this.gameObject.transform.position, out hit2, CharacterCommon.CharCoverObjHideMask))
        {
            CamHideObjList.Add(hit2.collider.gameObject);
            hit2.collider.gameObject.SetActive(false);
        }
    }

    float freezeZ;
    bool bHouseFreeMode = false;


    /// <summary>
    /// Normal mode keeps the current direction from the target, rescales it to targetDistance,
    /// raises y to target y + sin(angle)*distance + offset, and sets x to the target's x. It then
    /// lerps by deltaTime*5, about 0.083 at 60 fps. Free mode keeps the current distance and pins z
    /// to freezeZ.
    /// </summary>
    void DistanceUpdate()
    {
        if (bHouseFreeMode == true)
        {
            Vector3 vecToTarget = this.gameObject.transform.position - targetTf.position;
            float dist = vecToTarget.magnitude;
            float _fAngle;
            // Zoom state 3 uses fAngle, which may come from the table; the other states use
            // CurAngle.
            if (byZoomState == 3)
            {
                _fAngle = fAngle;
            }
            else
            {
                _fAngle = CurAngle;
            }
            float HeightValue = Mathf.Sin(_fAngle * Mathf.Deg2Rad) * dist;

            Vector3 vecNew = targetTf.position + vecToTarget.normalized * dist;
            vecNew.y = targetTf.position.y + HeightValue + cameraHeightOffset;

            Vector3 vecPos2 = Vector3.Lerp(this.gameObject.transform.position, vecNew, Time.deltaTime * 5.0f);
            vecPosition = new Vector3(vecPos2.x, vecPos2.y, freezeZ);
            vecPosition.x = targetTf.position.x;
        }
        else
        {
            float _fAngle;
            if (byZoomState == 3)
            {
                _fAngle = fAngle;
            }
            else
            {
                _fAngle = CurAngle;
            }
            
            float HeightValue = Mathf.Sin(_fAngle * Mathf.Deg2Rad) * targetDistance;

            Vector3 vecNew = targetTf.position + (this.gameObject.transform.position - targetTf.position).normalized * targetDistance;
            vecNew.y = targetTf.position.y + HeightValue + cameraHeightOffset;
            vecNew.x = targetTf.position.x;

            vecPosition = Vector3.Lerp(this.gameObject.transform.position, vecNew, Time.deltaTime * 5.0f);
            vecPosition.x = targetTf.position.x;

        }
    }

    /// <summary>
    /// Type 0 restores 36.8 degrees; 1 and 2 step by 5 degrees; any other value does nothing.
    /// fAngle only matters in zoom state 3.
    /// </summary>
    public void AngleTest(int nType = 0)
    {
        switch (nType)
        {
            case 0:
                fAngle = 36.8f;
                bTest = false;
                break;
            case 1:
                fAngle -= 5.0f;
                bTest = true;
                break;
            case 2:
                fAngle += 5.0f;
                bTest = true;
                break;
        }
    }

    public void HouseCameraSetting()
    {
        minDistance = 4.9f;
        maxDistance = 5.0f;
        cameraHeightOffset = 1.0f;
        nearAngle = 3.0f;
        farAngle = 4.0f;
        myCam.farClipPlane = 150.0f;
    }

    byte byZoomState;
    /// <summary>
    /// 0 is the 1.5-unit deep zoom, 1 the 2.5-unit zoom, 2 the 4-unit default, and any other value
    /// the table preset. Each call leaves free mode, and only the table branch can re-enter it.
    /// </summary>
    public void HouseZoom(byte byZoom, bool bZoomIn)
    {
        byZoomState = byZoom;
        bHouseZoomIn = bZoomIn;

        bHouseFreeMode = false;
        

        if (byZoomState == 0)
        {
            targetDistance = HOUSE_ZOOMIN_DIST_DEEP;
            charLookAtHeight = LOOKAT_HEIGHT_ZOOMIN_DEEP;
            cameraHeightOffset = OFFSET_HEIGHT_ZOOMIN_DEEP;
        }
        else if (byZoomState == 1)
        {
            targetDistance = HOUSE_ZOOMIN_DIST;
            charLookAtHeight = LOOKAT_HEIGHT_ZOOMIN;
            cameraHeightOffset = OFFSET_HEIGHT_ZOOMIN;
        }
        else if (byZoomState == 2)
        {
            targetDistance = HOUSE_INIT_DIST;
            charLookAtHeight = LOOKAT_HEIGHT_DEFAULT;
            cameraHeightOffset = OFFSET_HEIGHT_DEFAULT;
        }
        else
        {
            charLookAtHeight = LOOKAT_HEIGHT_DEFAULT;
            cameraHeightOffset = OFFSET_HEIGHT_DEFAULT;

            int nFamilyRank = 1;
            if (Managers.FriendRoomData.bIsFrienRoom == true && Managers.FriendRoomData.data != null)
            {
                nFamilyRank = Managers.FriendRoomData.data.byFamilyRank;
            }
            else
            {
                nFamilyRank = Managers.FamilyData.FamilyRank;
            }

            GameTableStruct.HOUSECAMERA_TABLE housecameraInfo = null;
            // On a table miss, targetDistance and fAngle keep their previous values.
            if (Managers.table.m_tbl_HouseCamera.TryGetValue(nFamilyRank, out housecameraInfo))
            {
                targetDistance = housecameraInfo.fDistance;
                fAngle = housecameraInfo.fAngle;
            }

            if (targetTf.position.z < HOUSE_TRIGGER_Z)
            {
                OutsideHouseCamera();
            }
        }       
            
           
    }

    public void InsideHouseCamera()
    {
        bHouseFreeMode = false;
      
    }

    /// <summary>
    /// Free mode applies only in zoom state 3. freezeZ is the camera's current z, but a value below
    /// the trigger becomes the trigger minus the distance. Example: camera z 100, distance 6 gives
    /// freezeZ 119.
    /// </summary>
    public void OutsideHouseCamera()
    {
        if(byZoomState == 3)
        {
            bHouseFreeMode = true;
            freezeZ = this.gameObject.transform.position.z;
            if (freezeZ < HOUSE_TRIGGER_Z)
                freezeZ = HOUSE_TRIGGER_Z - this.targetDistance;
        }        
    }
        
}
