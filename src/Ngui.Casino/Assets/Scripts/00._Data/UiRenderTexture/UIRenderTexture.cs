/*
 * Renders a close-up of a character's head into a RenderTexture with a hidden camera. Init creates
 * the camera disabled, and RenderTexture assigns its target. CameraRender(id) renders one frame on
 * demand for talker 0 (the player clone) or 10000 (cubeGO); it creates the model through
 * UICharacterMgr if needed and aims at its "Bip01 Head" transform. UpdateRenderTexture returns the
 * model's animation to idle, and PlayAnimation and PlayMorph create models the same lazy way.
 * Dispose clears the morphs, while DestroyCamera and DestoryEntityClone remove the objects.
 */
using UnityEngine;

public class UIRenderTexture : System.IDisposable
{
    public Camera renderCamera;
    public GameObject playerCloneGO;
    
    public GameObject cubeGO;

    public UIRenderTexture()
	{

	}

    /// <summary>
    /// 초기화
    /// </summary>
    public void Init()
    {
        //Create Camera
        GameObject camObject = new GameObject("BustCamera");
        // The camera is placed on the Ignore Raycast layer.
        camObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        renderCamera = camObject.AddComponent<Camera>();

        renderCamera.camera.nearClipPlane		= 0.01f;
        // The near and far planes cover 0.01 to 1.5 units. CameraRender puts the camera 1 unit
        // from the head, so the head lies inside that range and distant scenery is cut off.
        renderCamera.camera.farClipPlane		= 1.5f;
        renderCamera.camera.fieldOfView			= 30;

        renderCamera.camera.clearFlags			= CameraClearFlags.SolidColor; // 원래 배경없이 만들려고 했으나 그러면 화면에 있는 객체들이 발발리만 함. 
        renderCamera.camera.depth				= -1.1f;
        // The clear colour has zero alpha, so any pixel without geometry is transparent in the
        // target texture.
        renderCamera.camera.backgroundColor		= new Color(0, 0, 0, 0);

        // 실시간으로 버퍼를 계속 만들지 않고 OnGUI부분에서 그림.
        renderCamera.enabled = false;
    }

    public void InitCameraTransform()
    {
        if (renderCamera != null)
        {
            renderCamera.transform.position = Vector3.zero;
            renderCamera.transform.eulerAngles = Vector3.zero;
            // After the transform is reset, one frame is rendered straight away.
            renderCamera.transform.LookAt(Vector3.zero);

            if (renderCamera.camera != null)
                renderCamera.camera.Render();
        }
    }

    /// <summary>
    /// 카메라에서 RenderTexture 받음
    /// </summary>
    public void RenderTexture(RenderTexture renderTexture)
    {
        // Later Render calls draw into this texture. Call it after Init, because renderCamera is
        // read without a null check.
        renderCamera.camera.targetTexture = renderTexture;
    }

    /// <summary>
    /// 카메라 Pos, LookAt 세팅
    /// </summary>
    public void SetCameraPosition(Vector3 position, Vector3 lookat)
    {
        if(renderCamera != null)
        {
            renderCamera.transform.position = position;
            renderCamera.transform.LookAt(lookat);
        }
    }

    /// <summary>
    /// 카메라 삭제
    /// </summary>
    public void DestroyCamera()
    {
        if(renderCamera != null)
        {
            GameObject.Destroy(renderCamera.gameObject);
        }
    }

    public void Dispose()
    {
        ClearEntityMorph();
    }

    public void CameraRender()
    {
        // Reads renderCamera without a null check, so Init must have run first.
        renderCamera.camera.Render();
    }

    Transform mCuveFaceTrans;
    Transform mPlayerFaceTrans;
    public bool CameraRender(int dwID)
    {
        // A model is created only on first use. If creation fails, false is returned and nothing
        // is rendered.
        if (dwID == 10000)
        {
            if (!cubeGO)
            {
                cubeGO = UICharacterMgr.CreateCuveGO();
                if (cubeGO == null)
                    return false;
            }

            if(mCuveFaceTrans == null)
            {
                // The head transform is looked up once and then reused from the cache.
                mCuveFaceTrans = TR_SysCoreManagedFX.FindTransform(cubeGO, "Bip01 Head");
            }

            CameraRender(cubeGO, mCuveFaceTrans, false);
            return true;
        }
        else if (dwID == 0)    // player
        {
            if (!playerCloneGO)
            {
                playerCloneGO = UICharacterMgr.CreatePlayerGO();
                if (playerCloneGO == null)
                    return false;
            }

            if(mPlayerFaceTrans == null)
            {
                mPlayerFaceTrans = TR_SysCoreManagedFX.FindTransform(playerCloneGO, "Bip01 Head");
            }

            CameraRender(playerCloneGO, mPlayerFaceTrans, true);
            return true;
        }

        // Any talker id other than 0 or 10000 renders nothing.
        return false;
    }

    Vector3 mOffset = Vector3.zero;
	/// <summary>
	/// The offset is added to both the camera position and the look target. It slides the view
	/// without changing its angle.
	/// </summary>
	public void SetCamraOffset(Vector3 offset)
	{
		mOffset = offset;
	}

    void CameraRender(GameObject go, Transform at, bool bPlayer)
    {
        if (renderCamera != null)
        {
            // transform.forward is a unit vector, so the camera sits 1 unit in front of the model,
            // plus the offset, and faces back toward the head.
            renderCamera.transform.position = at.position + go.transform.forward + mOffset;
            renderCamera.transform.LookAt(at.position + mOffset);
            renderCamera.camera.Render();
        }
    }
    
    public void ClearEntityMorph()
    {
        // LoadMorphBundle 클래스 가져와서 Clear
        if(playerCloneGO != null)
        {
            // ClearMorph is called only on models that have a LoadMorphBundle component.
            LoadMorphBundle lmBundle = playerCloneGO.GetComponent<LoadMorphBundle>();
            if(lmBundle != null)
            {
                lmBundle.ClearMorph();
            }
        }

        if (cubeGO != null)
        {
            LoadMorphBundle lmBundle = cubeGO.GetComponent<LoadMorphBundle>();
            if (lmBundle != null)
            {
                lmBundle.ClearMorph();
            }
        }
    }

    public void DestoryEntityClone()
    {
        if(playerCloneGO != null)
        {
            // ClearEntityMorph also clears cubeGO's morphs, but only the player clone is
            // destroyed. Once the destroy takes effect, Unity's null comparison reports the field
            // as missing, so the next call recreates the clone.
            ClearEntityMorph();
            GameObject.Destroy(playerCloneGO);
        }
    }

    //--------------------------------------------------------------------------------------------------------

    public void UpdateRenderTexture(int talker)
    {
        if (talker == 10000)   // 큐브
        {
            // The cube's animation is checked only while bCuveFirstPlay is set. Each branch that
            // plays idle clears the flag, so this runs until idle takes over.
            if(UICharacterMgr.bCuveFirstPlay)
            {
                if (cubeGO != null)
                {
                    // 재생중인 애니메이션이 없으면 첫 애니메이션 클립으로 제어를 넘겨준다
                    if (string.IsNullOrEmpty(UICharacterMgr.szCurCuveAnimation))
                    {
                        UICharacterMgr.szCurCuveAnimation = "Nact_Cuve_Basic";
                        UICharacterMgr.bCuveFirstPlay = false;
                        UICharacterMgr.PlayAnimation(cubeGO, UICharacterMgr.szCubeIdleAnimation, talker);
                    }
                    else // 재생중인 애니메이션이 있다면
                    {
                        AnimationClip cv = cubeGO.animation.GetClip(UICharacterMgr.szCurCuveAnimation);
                        if (cv == null)
                        {
                            // If the named clip does not exist, the check falls back to
                            // "Nact_Cuve_Basic", and the end-of-clip test runs against that clip.
                            UICharacterMgr.szCurCuveAnimation = "Nact_Cuve_Basic";
                        }

                        // Switches to idle 0.1 s before the clip ends. Example: a 2.0 s clip hands
                        // over at 1.9 s.
                        if (cubeGO.animation[UICharacterMgr.szCurCuveAnimation].time >= cubeGO.animation[UICharacterMgr.szCurCuveAnimation].length - 0.1f)
                        {
                            UICharacterMgr.bCuveFirstPlay = false;
                            UICharacterMgr.PlayAnimation(cubeGO, UICharacterMgr.szCubeIdleAnimation, talker);
                        }
                    }
                }
            }
        }
        else if (talker == 0)    // player
        {
            if (UICharacterMgr.bFirstPlay && playerCloneGO != null)
            {
                // 재생중인 애니메이션이 없으면 Idle로
                if (string.IsNullOrEmpty(UICharacterMgr.szCurAnimation))
                {
                    UICharacterMgr.bFirstPlay = false;
                    UICharacterMgr.PlayAnimation(playerCloneGO, CharacterCommon.szPlayerIdleAnimation, talker);
                }
                else // 재생중인 애니메이션이 있다면
                {
                    AnimationClip cv = playerCloneGO.animation.GetClip(UICharacterMgr.szCurAnimation);
                    if (cv == null)
                    {
                        // For the player, a missing clip goes straight to the idle animation, with
                        // no fallback clip.
                        UICharacterMgr.bFirstPlay = false;
                        UICharacterMgr.PlayAnimation(playerCloneGO, CharacterCommon.szPlayerIdleAnimation, talker);
                    }
                    else if (playerCloneGO.animation[UICharacterMgr.szCurAnimation].time >= playerCloneGO.animation[UICharacterMgr.szCurAnimation].length - 0.1f)
                    {
                        UICharacterMgr.bFirstPlay = false;
                        UICharacterMgr.PlayAnimation(playerCloneGO, CharacterCommon.szPlayerIdleAnimation, talker);
                    }
                }                    
            }
        }
    }

    public void PlayAnimation(int talker, string anim)
    {
        // Creates the model on demand. The animation is skipped if creation fails, and any talker
        // other than 0 or 10000 is ignored.
        if (talker == 10000)
        {
            if (!cubeGO)
            {
                cubeGO = UICharacterMgr.CreateCuveGO();
                if (cubeGO == null)
                    return;
            }

            UICharacterMgr.PlayAnimation(cubeGO, anim, talker);
        }
        else if (talker == 0)    // player
        {
            if (!playerCloneGO)
            {
                playerCloneGO = UICharacterMgr.CreatePlayerGO();
                if (playerCloneGO == null)
                    return;
            }

            UICharacterMgr.PlayAnimation(playerCloneGO, anim, talker);
        }
    }

    public void PlayMorph(int talker, string anim)
    {
        // Uses the same on-demand creation and talker rules as PlayAnimation, but calls
        // UICharacterMgr.PlayMorph instead.
        if (talker == 10000)
        {
            if (!cubeGO)
            {
                cubeGO = UICharacterMgr.CreateCuveGO();
                if (cubeGO == null)
                    return;
            }

            UICharacterMgr.PlayMorph(cubeGO, anim, talker);
        }
        else if (talker == 0)    // player
        {
            if (!playerCloneGO)
            {
                playerCloneGO = UICharacterMgr.CreatePlayerGO();
                if (playerCloneGO == null)
                    return;
            }

            UICharacterMgr.PlayMorph(playerCloneGO, anim, talker);
        }
    }
}
