/*
 * Assembles a character under one root object from asset-bundle parts (body, face and hair meshes)
 * and applies textures and accessories to them. Each part change starts an asynchronous bundle
 * load and queues it. Update then polls every frame, and only once every queued request has
 * finished are all queued parts built together, textures reapplied and the one-shot completion
 * callback fired. Clone builds a second instance with the same body and hair, then copies this
 * instance's accessories and textures in that callback. Dispose destroys the root and with it
 * every part parented under it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs a pending asynchronous bundle load with the part slot its result will fill.
/// </summary>
public class CharacterLoadInfo
{
	public AssetBundleRequest	bundleRequest;
	public ModelType			model;
}

public class PlayerInstance: System.IDisposable
{

	/// <summary>
	/// Default asset names; the constructors use the body and face ones, and Clone falls back to
	/// the body name when no body exists yet.
	/// </summary>
	public const string szDefalutModel = "Body_0001_00_00";
	public const string szDefalutFace = "Face_9999_00_00";
	public const string szDefalutHair = "Hair_9999_00_00";
	public const string szDefaultUnder = "Under_0001_00_00";
    /// <summary>
    /// Every built part is parented under this object, and its transforms are searched by name to
    /// find bones, so destroying it in Dispose removes the whole character.
    /// </summary>
    public GameObject		rootGO = null;
    public GameObject		faceGO = null;
    public GameObject		hairGO = null;
    public GameObject		modelGO = null;
    public GameObject		weaponGO = null;
    public GameObject		capGO = null;
    public GameObject		glassesGO = null;
	public Animation		animationComponent;
	
	
    public int			nSkin;
    public byte			byHairType;
    public byte			byHairColor;
    public byte			byEyeColor;

    public Event_Script	eventScript;

    /// <summary>
    /// Cleared by every InsertLoadData and set again by ReadyAndCreate once the queued loads are
    /// built.
    /// </summary>
    public bool			bCompleted = false; // 로딩 완료했니?
    public bool			bChangeShader = false;

    /// <summary>
    /// Invoked once with this instance and then set to null, from either ReadyAndCreate or
    /// CheckLoadComplted.
    /// </summary>
    public OnBuildEndCallback funcLoadComplted = null;

    #region Texture
    Texture faceSkinTexture;
    Texture bodySkinTexture;
    Texture hairTexture;
    Texture underTex;
    Texture eyeTexture;

    /// <summary>
    /// Format strings for texture lookups: with hair type 3 and colour 2, the hair pattern gives
    /// "Hair_0003_00_02".
    /// </summary>
    public string szEyeTextureName = "Eye_9999_00_{0:D2}";
    public string szHairTextureName = "Hair_{0:D4}_00_0{1}";

    public string[] arSkinTextureName =
    {
        "{0}_9999_00_00",
        "{0}_9999_00_01",
        "{0}_9999_00_02",
        "{0}_9999_00_03",
        "{0}_9999_00_04"
    };


    /// <summary>
    /// Name of the under texture last applied; ReMapping reapplies it to each newly built body.
    /// </summary>
    public string szUnder = "Under_0001_00_00";


    #endregion

	
	/// <summary>
	/// Bone lists are filled by CreateSkinnedMeshRenderer only when empty. Body and hair lists are
	/// cleared after each build so the next build rematches, while the face list is kept and reused
	/// by later face builds.
	/// </summary>
	List<Transform> hairBones = new List<Transform>();
	List<Transform> bodyBones = new List<Transform>();
	List<Transform> faceBones = new List<Transform>();
	
	/// <summary>
	/// Loads queued since the last build; CreateRealGo empties it after building.
	/// </summary>
	List<CharacterLoadInfo> mAssetbundleReadyList = new List<CharacterLoadInfo>();




    /// <summary>
    /// Spawns the root at (400, 400, 400) and queues face, hair and body loads; nothing visible
    /// exists until Update sees all three requests done.
    /// </summary>
    public PlayerInstance()
    {
        rootGO = Object.Instantiate(CharacterManager.Instance.rootObject) as GameObject;
        eventScript = rootGO.AddComponent<Event_Script>();
        animationComponent = rootGO.AddComponent<Animation>();
        rootGO.name = "girl";
        rootGO.transform.position = new Vector3(400f, 400f, 400f);

        ChangeFace( szDefalutFace );
        ChangeHair( 0 );
        ChangeModel( szDefalutModel );
    }

    /// <summary>
    /// Same as the default constructor, but with the given hair type.
    /// </summary>
    public PlayerInstance( byte byHairType )
    {
        rootGO = Object.Instantiate(CharacterManager.Instance.rootObject) as GameObject;
        eventScript = rootGO.AddComponent<Event_Script>();
        rootGO.transform.position = new Vector3(400f, 400f, 400f);
        rootGO.name = "girl";
        animationComponent = rootGO.AddComponent<Animation>();

        ChangeFace( szDefalutFace );
        ChangeHair( byHairType );
        ChangeModel( szDefalutModel );
    }

    /// <summary>
    /// Same again, but with the given body asset name as well.
    /// </summary>
    public PlayerInstance( string szModel, byte byHairType )
    {
        rootGO = Object.Instantiate(CharacterManager.Instance.rootObject) as GameObject;
        eventScript = rootGO.AddComponent<Event_Script>();
        rootGO.transform.position = new Vector3(400f, 400f, 400f);
        rootGO.name = "girl";
        animationComponent = rootGO.AddComponent<Animation>();

        ChangeFace( szDefalutFace );
        ChangeHair( byHairType );
        ChangeModel( szModel );
    }

    

    /// <summary>
    /// Reads the body name from modelGO, whose name CreateSkinnedMeshRenderer sets to the loaded
    /// asset's name, so the clone requests the same bundle asset.
    /// </summary>
    public PlayerInstance Clone()
    {
        string szBundle;

        if( modelGO == null )
        {
            szBundle = szDefalutModel;
        }
        else
        {
            szBundle = modelGO.name;
        }

        PlayerInstance clone = new PlayerInstance(szBundle, this.byHairType);

        clone.rootGO.transform.position = Vector3.one;
        // Resets the clone's root to zero position and rotation with unit scale; this follows the
        // Vector3.one assignment, so the clone ends up at the origin.
        clone.InitTransfrom();

        clone.bChangeShader = true;
        clone.funcLoadComplted = CompltedClone;

        CharacterManager.Instance.AddNewInstance(clone);

        return clone;
    }

    /// <summary>
    /// Runs as the clone's load callback but on the original instance, copying its accessories,
    /// skin, hair colour, under and eye textures onto the clone. It has to wait for the clone's
    /// parts, because the texture calls read the clone's hairGO, modelGO and faceGO.
    /// </summary>
    void CompltedClone(PlayerInstance _instance)
    {
        if (weaponGO != null)
        {
            _instance.ChangeWeapon(weaponGO.name);
        }

        if (capGO != null)
        {
            _instance.ChangeCap(capGO.name);
        }

        if (glassesGO != null)
        {
            _instance.ChangeGlasses(glassesGO.name);
        }
        
        _instance.ChangeSkinTexture(nSkin);
        _instance.ChangeHairTexure(byHairColor);
        _instance.ChangeUnderTexture(underTex);
        _instance.ChangeEyeTexture(eyeTexture);

        // Attaches a LoadMorphBundle to the clone's root and adds the idle animation to it.
        LoadMorphBundle morph = _instance.rootGO.AddComponent<LoadMorphBundle>();
        morph.Setup(_instance.rootGO);
        morph.AddMorph(CharacterCommon.szPlayerIdleAnimation);
    }

    /// <summary>
    /// Hands every skinned and plain mesh renderer found under go to UICharacterMgr.ChangeShader.
    /// </summary>
    public void ChangeModelShader( GameObject go )
    {
        SkinnedMeshRenderer[] mSkinnedMesh = go.GetComponentsInChildren<SkinnedMeshRenderer>();

        UICharacterMgr.ChangeShader(mSkinnedMesh);

        MeshRenderer[] mMeshRender = go.GetComponentsInChildren<MeshRenderer>();
        UICharacterMgr.ChangeShader(mMeshRender);
    }

    public void InitTransfrom()
    {
        rootGO.transform.position = Vector3.zero;
        rootGO.transform.localPosition = Vector3.zero;
        rootGO.transform.eulerAngles = Vector3.zero;
        rootGO.transform.localScale = Vector3.one;
    }

    #region Change Asset Function

    /// <summary>
    /// Returns true when a load was queued, and false when the current body already has that name.
    /// </summary>
    public bool ChangeModel( string szModel )
    {
        return ChangeData( szModel, ModelType.eBody, ref modelGO );
    }

    public bool ChangeFace( string szModel )
    {
        return ChangeData( szModel, ModelType.eFace, ref faceGO );
    }

    /// <summary>
    /// The type is stored before the bundle name is derived from it, and ChangeHairTexure later
    /// uses it to build the texture name.
    /// </summary>
    public bool ChangeHair( byte byType )
    {
        byHairType = byType;

        bool ret = ChangeData( AssetBundleHelper.GetHairBundleName(byHairType), ModelType.eHair, ref hairGO );

        // Registers the instance with the manager; every constructor reaches this line through its
        // ChangeHair call.
        CharacterManager.Instance.AddNewInstance(this);

        return ret;
    }


    /// <summary>
    /// Queues a load when the slot is empty or holds a different asset name. The same name returns
    /// false and queues nothing. go is not replaced here; CreateRealGo swaps it in after loading.
    /// </summary>
    bool ChangeData(string szModel, ModelType eType, ref GameObject go)
    {
        if (go != null)
        {
            if (go.name != szModel)
            {
                InsertLoadData(eType, szModel);
                return true;
            }
        }
        else
        {
            InsertLoadData(eType, szModel);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Starts LoadAsync on the manager's bundle; building waits until ReadyAndCreate sees the
    /// request finished.
    /// </summary>
    void InsertLoadData(ModelType type, string szModel)
    {
		bCompleted = false;

		CharacterLoadInfo info = new CharacterLoadInfo();
		info.bundleRequest = CharacterManager.Instance.GirlPrefab.assetBundle.LoadAsync(szModel, typeof(GameObject));
		info.model = type;

		mAssetbundleReadyList.Add (info);
    }

    #endregion

    /// <summary>
    /// 에셋 준비가 다 되었는지 체크함
    /// </summary>
    public void Update()
    {
        ReadyAndCreate();
    }

    /// <summary>
    /// Building is all-or-nothing: if face is done but hair is still loading, this returns with
    /// nothing built, and the next call after hair finishes builds both. The callback fires only
    /// after parts exist and textures are reapplied.
    /// </summary>
    void ReadyAndCreate()
    {
        if (mAssetbundleReadyList.Count == 0)
            return;

		foreach (CharacterLoadInfo info in mAssetbundleReadyList)
		{
			if (info.bundleRequest.isDone == false)
				return;
		}
        CreateRealGo();
        ReMapping();

        if (funcLoadComplted != null)
        {
            funcLoadComplted( this );
            funcLoadComplted = null;
        }

        bCompleted = true;
    }

    /// <summary>
    /// Returns true only while nothing is queued, which holds both after a build and before any
    /// part change; in either case it fires a pending callback.
    /// </summary>
    public bool CheckLoadComplted()
    {
        if (mAssetbundleReadyList.Count == 0)
        {
            if (funcLoadComplted != null)
            {
                funcLoadComplted(this);
                funcLoadComplted = null;
            }
            return true;
        }

        return false;
    }

    //LoadBundle가 마치면 매핑
    void CreateRealGo()
    {
        foreach (CharacterLoadInfo info in mAssetbundleReadyList)
        {
            if (info.model == ModelType.eBody)
            {
                CreateSkinnedMeshRenderer(ref modelGO, info.bundleRequest.asset, bodyBones, false);
				bodyBones.Clear ();
            }
            else if (info.model == ModelType.eFace)
            {
                CreateSkinnedMeshRenderer(ref faceGO, info.bundleRequest.asset, faceBones, true);
            }
            else if (info.model == ModelType.eHair)
            {
                CreateSkinnedMeshRenderer(ref hairGO, info.bundleRequest.asset, hairBones, false);
				hairBones.Clear ();
            }
        }

        mAssetbundleReadyList.Clear();
    }

    /// <summary>
    /// Reapplies textures to freshly built materials; ChangeUnderTexture(szUnder) finds szUnder
    /// unchanged and reuses the cached texture when one exists.
    /// </summary>
    void ReMapping()
    {
        ChangeSkinTexture(nSkin);
        ChangeUnderTexture(szUnder);
    }

    /// <summary>
    /// Destroys the old part, instantiates the asset temporarily and copies the first skinned
    /// renderer's materials and mesh onto a new object under the root. When boneList is empty, it
    /// maps each source bone by name to the root's transforms in source bone order. The temporary
    /// copy is then destroyed.
    /// </summary>
    void CreateSkinnedMeshRenderer( ref GameObject go, Object asset, List<Transform> boneList, bool dontShared )
    {
        if (go != null)
        {
			Object.Destroy(go);
        }

		GameObject loadedGameObject = Object.Instantiate(asset) as GameObject;
        if (loadedGameObject != null)
        {
            SkinnedMeshRenderer u = loadedGameObject.GetComponentInChildren<SkinnedMeshRenderer>();
			go = new GameObject(u.sharedMesh.name);

            // The asset name overwrites the mesh name; ChangeData, Clone and the accessory methods
            // compare against this name.
            go.name = asset.name;
            SkinnedMeshRenderer mSkinRenderer = go.AddComponent<SkinnedMeshRenderer>();

            if (boneList.Count == 0)
            {
                Transform[] trArray = rootGO.GetComponentsInChildren<Transform>();
                foreach (Transform trBone in u.bones)
                {
                    foreach (Transform tr in trArray)
                    {
                        if (trBone.name == tr.name)
                            boneList.Add(tr);
                    }
                }
            }

            mSkinRenderer.bones = boneList.ToArray();
            mSkinRenderer.sharedMaterials = u.sharedMaterials;

            // Only the face gets its own copy of the mesh, so changes to that mesh stay with this
            // instance.
            if (dontShared)
            {
                mSkinRenderer.sharedMesh = Object.Instantiate(u.sharedMesh) as Mesh;
            }
            else
            {
                mSkinRenderer.sharedMesh = u.sharedMesh;
            }

            go.transform.parent = rootGO.transform;
            Object.Destroy(loadedGameObject);
        }
    }

    #region Change Texture Function

    public void ChangeSkinTexture(int nSkin)
    {
    }


    /// <summary>
    /// Stores the colour first so the texture name uses it; if no texture is found, materials are
    /// left unchanged.
    /// </summary>
    public void ChangeHairTexure( byte byHairCol )
    {
        byHairColor = byHairCol;
        hairTexture = CharacterManager.Instance.GirlPrefab.GetObject(string.Format(szHairTextureName, byHairType, byHairColor), typeof(Texture)) as Texture;
        
        if( hairTexture != null )
        {
            SkinnedMeshRenderer[] mMesh = hairGO.GetComponentsInChildren<SkinnedMeshRenderer>();

            foreach (SkinnedMeshRenderer mesh in mMesh)
            {
                // Renderer.materials hands back per-renderer material instances, so the change
                // affects only this character.
                Material[] mtrl = mesh.materials;
                foreach (Material matter in mtrl)
                {
                    matter.SetTexture("_MainTex", hairTexture);
                }
            }
        }
    }

    public void ChangeUnderTexture( string szModel)
    {
        // Reloads only when the name changes or nothing is cached; the name is stored even if the
        // lookup fails, and the failure is logged.
        if (szUnder != szModel || underTex == null ) { szUnder = szModel; underTex = CharacterManager.Instance.GirlPrefab.GetObject(szModel, typeof(Texture)) as Texture; }

		if (underTex == null) 
		{
			Managers.DebugLogError("Underware Texture has not found.");
			return;
		}

        SkinnedMeshRenderer[] mMesh = modelGO.GetComponentsInChildren<SkinnedMeshRenderer>();

        foreach (SkinnedMeshRenderer mesh in mMesh)
        {
            Material[] mtrl = mesh.materials;
            foreach (Material matter in mtrl)
            {
                // Only materials whose name contains "body_9999", ignoring case, receive the under
                // texture.
                if (matter.name.ToLower().Contains("body_9999"))
                {
                    matter.SetTexture("_UnderTex", underTex );
                }
            }
        }
    }

	/// <summary>
	/// A null texture returns without changing anything. Otherwise the texture and szUnder are both
	/// updated, so a later ReMapping reapplies this texture instead of reloading it.
	/// </summary>
	public void ChangeUnderTexture( Texture underTex )
	{
		if (underTex != null) 
		{
			this.underTex = underTex;
			szUnder = underTex.name;
		}
		else
			return;

		SkinnedMeshRenderer[] mMesh = modelGO.GetComponentsInChildren<SkinnedMeshRenderer>();

		foreach (SkinnedMeshRenderer mesh in mMesh)
		{
			Material[] mtrl = mesh.materials;
			foreach (Material matter in mtrl)
			{
				if (matter.name.ToLower().Contains("body_9999"))
				{
					matter.SetTexture("_UnderTex", underTex );
				}
			}
		}
	}


    public void ChangeEyeTexture( byte byEye )
    {
    }

	/// <summary>
	/// Null leaves the current eye texture. Per renderer, only the first material whose name
	/// contains "eye_9999" is set, because of the break.
	/// </summary>
	public void ChangeEyeTexture( Texture eye )
	{
		if (eye != null) 
		{
			this.eyeTexture = eye;
		}
		else
			return;
		
		SkinnedMeshRenderer[] mMesh = faceGO.GetComponentsInChildren<SkinnedMeshRenderer>();

		foreach (SkinnedMeshRenderer mesh in mMesh)
		{
			Material[] mtrl = mesh.materials;
			foreach (Material matter in mtrl)
			{
				if (matter.name.ToLower().Contains("eye_9999"))
				{
					matter.SetTexture("_MainTex", eyeTexture);
					break;
				}

			}
		}
	}
    #endregion


    /// <summary>
    /// 악세사리는 1개씩만 가진다고 가정
    /// </summary>
    /// <param name="szModel"></param>
    public void ChangeGlasses( string szModel )
    {
        // Equal names skip the call, so re-equipping the same asset does nothing.
        if( glassesGO != null )
        {
            if( glassesGO.name != szModel)
			{
				EquipGameObject(ref glassesGO, szModel, "ACC_Slot_Face", false);
            }
        }
        else
        {
			EquipGameObject(ref glassesGO, szModel, "ACC_Slot_Face", false);
        }
    }

    public void ChangeCap( string szModel )
    {
        if( capGO != null )
        {
            if( capGO.name != szModel )
			{
				EquipGameObject(ref capGO, szModel, "ACC_Slot_Hair", false);
            }
        }
        else
        {
			EquipGameObject(ref capGO, szModel, "ACC_Slot_Hair", false);
        }
    }

    public void ChangeWeapon( string szModel )
    {
        if( weaponGO != null )
        {
            if( weaponGO.name != szModel )
			{
				EquipGameObject(ref weaponGO, szModel, "W_R_Hand", true);
            }
        }
        else
        {
			EquipGameObject(ref weaponGO, szModel, "W_R_Hand", true);
        }
    }

	/// <summary>
	/// Destroys the object currently in the slot.
	/// </summary>
	public void EquipGameObject(ref GameObject go, string szModel, string slotName, bool bScale)
    {
        if( go != null )
        {
			Object.DestroyObject(go);
        }
		
    }

    #region System.IDisposable

    /// <summary>
    /// Destroying the root also removes every part and accessory parented under it.
    /// </summary>
    public void Dispose()
    {
        Object.Destroy(rootGO);
    }

    #endregion
};
