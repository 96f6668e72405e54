/*
 * Adds extra per-frame effects on top of a particle system, and also runs in edit mode: a randomly
 * moved, rotated and growing mesh, a heatwave plane, UV scrolling, alpha cutoff over time,
 * sprite-sheet tiles, emitter orbiting and a sampled animated mesh with a tint. Start caches the
 * components, the material and the initial pose. After that, LateUpdate runs each enabled effect
 * in a fixed order, but only while the system is playing with time above zero, and then records
 * preTime and sets simulateClick. When the system is not playing, the heatwave plane is removed,
 * and the animated mesh is removed once no particles remain alive.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class AdditionalFX : MonoBehaviour 
{
	private ParticleSystem fxSystem;
	private ParticleSystemRenderer fxRenderer;
	
	public float cameraOffset = 0;
	// alphaTest
	public AnimationCurve cutOffCurve = null;
	// meshScroll
	public Vector2 uvAnimationRate = Vector2.zero;
	public bool useMeshScroll = false;
	public bool useOnceScroll = false;
	public bool useAlphaTest = false;
	// textureAnimation,
	public bool useMeshTextureAnimation = false;
	public int tilesX = 1;
	public int tilesY = 1;
	public int frameRate = 10;
	public bool animLoop = true;
	/// <summary>
	/// Number of tiles to play; zero means all tilesX * tilesY tiles.
	/// </summary>
	public int numTile = 0;
	public bool animRandom = false;
	/// <summary>
	/// Grows by frameRate per second in random mode; past 1 a new random tile is picked.
	/// </summary>
	private float curRandomTime = 0;
	/// <summary>
	/// Fractional frame index, truncated to an int to pick a tile offset.
	/// </summary>
	private float curAnimFrame = 0;
	// emitterTrans
	public bool useEmitterTrans = false;
	public Vector3 emitterMove = Vector3.zero;
	public Vector3 emitterRotate = Vector3.zero;
	/// <summary>
	/// Distance along transform.right that the emitter is pushed each frame before orbiting
	/// emitterPos.
	/// </summary>
	public float emitterRadius = 0; // rotate
	public bool useEmitterTransLocal = true;
	/// <summary>
	/// Pivot for orbiting; only movement updates it, and EmitterTrans snaps the position back to it
	/// each frame.
	/// </summary>
	private Vector3 emitterPos = Vector3.zero;
	private Vector3 initEmiiterPosion;
	private Quaternion initEmitterRotaion;
	// colorOverLifetime
	public List<Color> colorOverLifetimeColor = new List<Color>();
	
	public Color initTintColor = Color.white;
	
	// meshAnimation
	public bool useMeshAnimation = false;
	public GameObject animationMesh = null;
	public GameObject _animationMesh;
	public AnimationClip meshAnimationClip = null;
	public float meshAniSpeed = 1.0f;
	
	// detonator
	public bool useDetonator = false;
	public Material heatwaveMaterial;
	public float detonatorDuration = 3.0f;
	public float explodeDelay = 0.0f;
	public float startSize = 0.08f;
	public float maxSize = 0.1f;
	public float zOffset = 0;
	/// <summary>
	/// True while Explode has not yet run for the current cycle; Explode clears it and InitFx sets
	/// it again.
	/// </summary>
	private bool _delayedExplosionStarted = true;
	public Vector3 detonatorLocalPosition = Vector3.zero;
	
	public bool detonatorLooping = true;
	public float distortion = 64;
	
	public GameObject _heatwave;
	private float _explodeDelay;
	private float _elapsedTime;
	private float _normalizedTime;
	
	public bool useMeshTransform;
	public bool useMeshBillboard = true;
	private MeshFilter _meshFilter;
	private MeshRenderer _meshRenderer;
	public Vector3 minScale;
	public Vector3 maxScale;
	public Vector3 minRotation;
	public Vector3 maxRotation;
	public Vector3 minMove;
	public Vector3 maxMove;
	private Vector3 _scaleFactor;
	private Vector3 _rotationFactor;
	private Vector3 _moveFactor;
	private Vector3 _initScale;
	private Vector3 _initRotation;
	private Vector3 _initMove;
	/// <summary>
	/// Material every effect writes into; as a sharedMaterial, edits show on every renderer using
	/// it.
	/// </summary>
	private Material _curMaterial;
	/// <summary>
	/// Set on each playing frame; InitFx uses it to choose between restoring the saved state and
	/// capturing the current one.
	/// </summary>
	private bool simulateClick = false;
	private float timeDelta = 0;
	/// <summary>
	/// System time at the last playing frame; MeshTransform treats a smaller current time as a
	/// restart.
	/// </summary>
	private float preTime = 0;
	
	// all_useTextureName
	private string textureName = "_MainTex";
	
	private float cutOff = 0.5f;
	private Vector2 uvOffset = Vector2.zero;
	/// <summary>
	/// One bottom-left UV offset per tile, filled row by row from the top of the texture.
	/// </summary>
	private List<Vector2> uvAnimOffsetList = new List<Vector2>();
	/// <summary>
	/// Tile indices not yet shown in random mode; they are removed as they are drawn.
	/// </summary>
	private List<int> animRandomIdx = new List<int>();
	
	private bool emitterButtonDirty = false;
	
	/// <summary>
	/// Lifetime of the lone particle last frame, used to spot a new particle.
	/// </summary>
	private float preLifeTime = 0;
	
	
	/// <summary>
	/// With useMeshTransform, the particle renderer is hidden and the MeshRenderer on this object
	/// is shown, its pose is saved and random offsets are applied once; otherwise the particle
	/// renderer's material is used. The tile offsets are built here, so changing tilesX or tilesY
	/// later needs CreateuvOffset to run again.
	/// </summary>
	void Start()
	{
		fxSystem = particleSystem;
		fxRenderer = renderer as ParticleSystemRenderer;
		
		// mesh_transform
		if (useMeshTransform)
		{
			_meshFilter = GetComponent("MeshFilter") as MeshFilter;
			_meshRenderer = GetComponent("MeshRenderer") as MeshRenderer;
			_curMaterial = _meshRenderer.sharedMaterial;
			
			fxRenderer.renderer.enabled = false;
			_meshRenderer.enabled = true;
			
			_initScale = transform.localScale;
			_initRotation = transform.localEulerAngles;
			_initMove = transform.localPosition;
			
			// Each axis is drawn between its min and max; e.g. minScale.x 0 and maxScale.x 2 give
			// a growth rate in [0,2] per second, used in MeshTransform.
			_scaleFactor = new Vector3(
			Random.Range(minScale.x, maxScale.x),
			Random.Range(minScale.y, maxScale.y),
			Random.Range(minScale.z, maxScale.z));
			
			_rotationFactor = new Vector3(
			Random.Range(minRotation.x, maxRotation.x),
			Random.Range(minRotation.y, maxRotation.y),
			Random.Range(minRotation.z, maxRotation.z));
			
			_moveFactor = new Vector3(
			Random.Range(minMove.x, maxMove.x),
			Random.Range(minMove.y, maxMove.y),
			Random.Range(minMove.z, maxMove.z));
			
			// Move and rotation are applied once as offsets, while the scale factor is applied as
			// a rate every frame; _meshFilter sits on this object, so this moves this transform.
			_meshFilter.transform.localPosition += _moveFactor;
			_meshFilter.transform.localEulerAngles += _rotationFactor;
		}
		else
		{
			_curMaterial = fxRenderer.sharedMaterial;
			fxRenderer.renderer.enabled = true;
		}
		
		// The tint is saved so InitFx can restore it after colorOverLifetime has changed it.
		if (_curMaterial)
		{
			if (_curMaterial.HasProperty("_TintColor"))
			{
				initTintColor = _curMaterial.GetColor("_TintColor");
			}
		}
		
		initEmiiterPosion = transform.position;
		initEmitterRotaion = transform.rotation;
		emitterPos = transform.position;
		
		CreateuvOffset();
		emitterButtonDirty = useEmitterTrans;
		// Countdown copy; explodeDelay keeps the configured value for each reset.
		_explodeDelay = explodeDelay;
	}
	
	/// <summary>
	/// Creates the heatwave plane only once, without its collider, parented here. It clears the
	/// start flag so DetonatorUpdate will not call it again until InitFx sets the flag back.
	/// </summary>
	void Explode()
	{
		if (_heatwave == null)
		{
			_heatwave = GameObject.CreatePrimitive(PrimitiveType.Plane);
			DestroyImmediate(_heatwave.GetComponent(typeof(MeshCollider)));
			_heatwave.renderer.material = heatwaveMaterial;
			_heatwave.transform.parent = transform;
		}
		_delayedExplosionStarted = false;
		_explodeDelay = 0.0f;
	}
	
	/// <summary>
	/// Does nothing without heatwaveMaterial. It counts the delay down, shows the plane and
	/// explodes once the delay reaches zero, then places, scales and fades the plane over
	/// detonatorDuration.
	/// </summary>
	void DetonatorUpdate()
	{
		if (!heatwaveMaterial)
		{
			return;
		}
		
		_explodeDelay -= timeDelta;
		if (_explodeDelay <= 0.0f)
		{
			if (_heatwave)
			{
				_heatwave.active = true;
			}
			
			if (_delayedExplosionStarted)
			{
				Explode();
			}
		}
		
		if (_heatwave)
		{
			// set heatwave position
			
			ParticleSystem.Particle[] particles = new ParticleSystem.Particle[fxSystem.particleCount];
			int count = fxSystem.GetParticles(particles);
			
			// Only a single live particle moves the plane; with zero or several particles it stays
			// where it was.
			if (count == 1)
			{
				// heatwave orientation
				_heatwave.transform.rotation = Quaternion.FromToRotation(Vector3.up, Camera.main.transform.position - _heatwave.transform.position);
				_heatwave.transform.localPosition = particles[0].position + detonatorLocalPosition + Vector3.forward * zOffset;
			}
			
			// Increment time
			_elapsedTime += timeDelta;
			
			// get interpolation based on lifetime
			// this can be set to use a curve instead.
			_normalizedTime = _elapsedTime / (detonatorDuration);
			float size  = Mathf.Lerp(startSize, maxSize, _normalizedTime);
			
			// set startSize
			_heatwave.renderer.sharedMaterial.SetFloat("_BumpAmt", (1.0f - _normalizedTime) * distortion);
			_heatwave.gameObject.transform.localScale = new Vector3(size, size, size);
			
			// remove
			if (_elapsedTime > detonatorDuration)
			{
				// Looping restarts the cycle; with a positive delay the plane stays hidden until
				// the countdown reactivates it, without a new Explode.
				if (detonatorLooping)
				{
					_elapsedTime = 0.0f;
					_explodeDelay = explodeDelay;
					
					if (explodeDelay > 0.0f)
					{
						// disable heatwave
						_heatwave.active = false;
					}
				}
				else
				{
					// Once the plane is gone and the flag is false, nothing recreates it until
					// InitFx resets the detonator.
					DestroyImmediate(_heatwave.gameObject);
				}
			}
		}
	}
	
	// 초기위치로 맞추기
	private void InitFx()
	{
		emitterButtonDirty = useEmitterTrans;
		curAnimFrame = 0;
		uvOffset = Vector2.zero;
		curRandomTime = 0;
		preTime = 0;
		animRandomIdx.Clear();
		if (simulateClick)
		{
			if (useMeshTransform)
			{
				transform.localScale = _initScale;
				transform.localEulerAngles = _initRotation;
				transform.localPosition = _initMove;
			}
			
			// Mesh-transform mode restores the local pose, and the other mode restores the world
			// pose.
			if (!useMeshTransform)
			{
				transform.rotation = initEmitterRotaion;
				transform.position = initEmiiterPosion;
			}
			
			emitterPos = initEmiiterPosion;
			
			// init material
			if (_curMaterial)
			{
				if (_curMaterial.HasProperty("_TintColor"))
				{
					_curMaterial.SetColor("_TintColor", initTintColor);
				}
			}
			
			// detonator
			if (useDetonator)
			{
				_elapsedTime = 0.0f;
				_explodeDelay = explodeDelay;
				_delayedExplosionStarted = true;
				
				if (_heatwave)
				{
					// Removed so that the next Explode builds a fresh plane.
					DestroyImmediate(_heatwave.gameObject);
				}
			}
			
			simulateClick = false;
		}
		else
		{
			if (useMeshTransform)
			{
				_initScale = transform.localScale;
				_initRotation = transform.localEulerAngles;
				_initMove = transform.localPosition;
			}
			
			initEmiiterPosion = transform.position;
			initEmitterRotaion = transform.rotation;
			
			if (_curMaterial)
			{
				if (_curMaterial.HasProperty("_TintColor"))
				{
					initTintColor = _curMaterial.GetColor("_TintColor");
				}
			}
		}
	}
	
	/// <summary>
	/// Builds the child only once: at the local origin, turned 90° on X, with this object's scale.
	/// Its skinned renderer gets _curMaterial so tint changes show on it.
	/// </summary>
	private void InitAnimationMesh()
	{
		if (_animationMesh == null)
		{
			if (animationMesh != null)
			{
				_animationMesh = Instantiate(animationMesh) as GameObject;
				_animationMesh.name = "animationMesh";
				_animationMesh.transform.parent = transform;
				_animationMesh.transform.position = Vector3.zero;
				_animationMesh.transform.localPosition = Vector3.zero;
				_animationMesh.transform.localEulerAngles = new Vector3(90.0f, 0.0f, 0.0f);
				_animationMesh.transform.localScale = transform.localScale;
				
				SkinnedMeshRenderer renderer = _animationMesh.GetComponentInChildren<SkinnedMeshRenderer>();
				if (renderer != null)
				{
					renderer.sharedMaterial = _curMaterial;
				}
			}
		}
	}
	
	/// <summary>
	/// Removes the objects this component spawned.
	/// </summary>
	void OnDestroy()
	{
		DestroyImmediate(_animationMesh);
		if (_heatwave)
		{
			DestroyImmediate(_heatwave.gameObject);
		}
	}
	
	void LateUpdate()
	{
		timeDelta = Time.deltaTime;
		if (fxSystem.isPlaying && fxSystem.time > 0)
		{
			// mesh_transform
			if (useMeshTransform)
			{
				if (_meshFilter)
				{
					MeshTransform();
				}
			}
			
			// detonator
			if (useDetonator)
			{
				DetonatorUpdate();
			}
			
			// meshScroll
			if (useMeshScroll)
			{
				MeshScroll();
			}
			
			// alphaTest
			if (useAlphaTest)
			{
				AlphaTest();
			}
			
			// textureAnimation
			if (useMeshTextureAnimation)
			{
				TextureUVAnimation();
			}
			
			// emitterTrans
			if (useEmitterTrans)
			{
				EmitterTrans();
			}
			
			// meshAnimation
			if (useMeshAnimation)
			{
				MeshAnimation();
			}
			
			// Marks that a playing frame happened, so InitFx restores the saved state instead of
			// capturing it.
			simulateClick = true;
			preTime = fxSystem.time;
		}
		else
		{
			// detonator
			if (useDetonator)
			{
				if (_heatwave)
				{
					DestroyImmediate(_heatwave.gameObject);
				}
			}
			
			if (useMeshAnimation)
			{
				// The mesh is kept while particles still live after playback stops.
				if (!fxSystem.IsAlive())
				{
					if (_animationMesh != null)
					{
						DestroyImmediate(_animationMesh);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Maps the normalized system time onto the list. With 3 colors at 0.75, jumpLerp is 1.5, so it
	/// blends colors 1 and 2 half and half. The list must be non-empty and time must not exceed
	/// duration, or an index goes out of range.
	/// </summary>
	Color GetColorLifeTime()
	{
		float normTime = fxSystem.time / fxSystem.duration;
		float jumpLerp = (colorOverLifetimeColor.Count - 1) * normTime;
		int jumpIndex = (int) Mathf.Ceil(jumpLerp);
		int preIndex = (int) jumpLerp;
		
		Color tintColor1 = colorOverLifetimeColor[jumpIndex];
		Color tintColor2 = colorOverLifetimeColor[preIndex];
		
		float lerp = jumpLerp - preIndex;
		return Color.Lerp(tintColor2, tintColor1, lerp);
	}
	
	/// <summary>
	/// Hides the particle renderer. The first call only creates the mesh; later calls tint it and
	/// sample the clip.
	/// </summary>
	private void MeshAnimation()
	{
		fxRenderer.enabled = false;
		
		if (_animationMesh == null)
		{
			InitAnimationMesh();
		}
		else
		{
			// colorOverLifetime
			if (colorOverLifetimeColor.Count > 0)
			{
				Color tintColor1 = GetColorLifeTime();
				if (_curMaterial.HasProperty("_TintColor"))
				{
					_curMaterial.SetColor("_TintColor", tintColor1);
				}
			}
			
			if (meshAnimationClip != null)
			{
				// Example: time 2.5, startLifetime 2, speed 1.5 → (0.5) * 1.5 = 0.75 s into the
				// clip.
				_animationMesh.SampleAnimation(meshAnimationClip, (fxSystem.time % fxSystem.startLifetime) * meshAniSpeed);
			}
		}
	}
	
	/// <summary>
	/// For 2x2 tiles the list is (0,0.5), (0.5,0.5), (0,0), (0.5,0), so index 0 is the top-left
	/// tile.
	/// </summary>
	private void CreateuvOffset()
	{
		uvAnimOffsetList.Clear();
		float subUv_width = 1.0f / tilesX;
		float subUv_height = 1.0f / tilesY;
		
		for (int j = 0; j < tilesY; j++)
		{
			for (int i = 0; i < tilesX; i++)
			{
				uvAnimOffsetList.Add(new Vector2(subUv_width * i, 1.0f - subUv_height * (j+1)));
			}
		}
	}
	
	private Vector2 GetCurAnimationOffset(int animTime)
	{
		return uvAnimOffsetList[animTime];
	}
	
	/// <summary>
	/// Scales the texture down to one tile and, each frame, sets the offset of the current tile.
	/// </summary>
	private void TextureUVAnimation()
	{
		float subUv_width = 1.0f / tilesX;
		float subUv_height = 1.0f / tilesY;
		
		_curMaterial.SetTextureScale(textureName, new Vector2(subUv_width, subUv_height));
		
		float maxTile = numTile;
		if (maxTile == 0)
		{
			maxTile = tilesX * tilesY;
		}
		
		// Random mode draws tiles from the pool without repeats, and the pool refills once it is
		// empty.
		if (animRandom)
		{
			// 최초 인덱스 설정
			if (animRandomIdx.Count == 0)
			{
				for (int i=0; i<maxTile; ++i)
				{
					animRandomIdx.Add(i);
				}
			}
			
			// 인덱스 랜덤
			if (curRandomTime > 1)
			{
				// When not looping, the last index is held and never removed, so the pool never
				// empties and the animation stays on that tile.
				if (!animLoop && animRandomIdx.Count == 1)
				{
					curAnimFrame = animRandomIdx[0];
				}
				else
				{
					// Int Random.Range excludes its upper bound, so with a pool of [0,1,2] rIdx is
					// 0 or 1.
					int rIdx = Random.Range(0, animRandomIdx.Count - 1);
					curAnimFrame = animRandomIdx[rIdx];
					animRandomIdx.RemoveAt(rIdx);
				}
						
				curRandomTime = 0;
			}
			else
			{
				curRandomTime += timeDelta * frameRate;
			}
		}
		else
		{
			// Example: frameRate 10, 4 tiles, frame 3.8 plus 0.05 s → 4.3, which loops to 0.3
			// (tile 0); without looping it holds at 3.
			curAnimFrame += frameRate * timeDelta;
			if (curAnimFrame >= maxTile)
			{
				if (animLoop)
				{
					while(curAnimFrame >= maxTile)
						curAnimFrame -= maxTile;
				}
				else
				{
					curAnimFrame = maxTile - 1;
				}
			}
		}
		
		// load current texture
		Vector2 animOffset = GetCurAnimationOffset((int) curAnimFrame);
		_curMaterial.SetTextureOffset(textureName, animOffset);
	}
	
	/// <summary>
	/// In once mode the offset resets when the lone particle's lifetime rises, which marks a new
	/// particle. Each axis is clamped at 1, so the texture scrolls once and then stops; the other
	/// mode scrolls without a limit.
	/// </summary>
	private void MeshScroll()
	{
		if (useOnceScroll)
		{
			// loop 체크하기
			ParticleSystem.Particle[] particles = new ParticleSystem.Particle[fxSystem.particleCount];
			int count = fxSystem.GetParticles(particles);
			if (count == 1)
			{
				if (preLifeTime < particles[0].lifetime)
				{
					uvOffset = Vector2.zero;
				}
				
				preLifeTime = particles[0].lifetime;
			}
			
			if (uvOffset.x >= 1.0f)
				uvOffset.x = 1.0f;
			if (uvOffset.y >= 1.0f)
				uvOffset.y = 1.0f;
			
			// The offset is applied before the increment, so the first frame shows an offset of
			// zero.
			_curMaterial.SetTextureOffset(textureName, uvOffset);
			uvOffset += uvAnimationRate * timeDelta;
		}
		else
		{
			uvOffset += uvAnimationRate * timeDelta;
			_curMaterial.SetTextureOffset(textureName, uvOffset);
		}
	}
	
	/// <summary>
	/// The curve is sampled at time / duration, e.g. 1 of 2 gives Evaluate(0.5); without a curve
	/// the cutoff stays at 0.5.
	/// </summary>
	private void AlphaTest()
	{
		if (cutOffCurve != null)
		{
			cutOff = cutOffCurve.Evaluate(fxSystem.time / fxSystem.duration);
		}
		
		if (_curMaterial.HasProperty("_Cutoff"))
		{
			_curMaterial.SetFloat("_Cutoff", cutOff);
		}
	}
	
	/// <summary>
	/// Snapping back to emitterPos first undoes last frame's radius push. Movement then shifts the
	/// pivot, and rotation pushes out by emitterRadius and orbits the pivot by Y, Z and X in turn.
	/// </summary>
	private void EmitterTrans()
	{
		transform.position = emitterPos;
	
		if (useEmitterTransLocal)
		{
			if (emitterMove != Vector3.zero)
			{
				Vector3 localPos = transform.worldToLocalMatrix * transform.position;
				localPos += emitterMove * timeDelta;
				transform.position = transform.localToWorldMatrix * localPos;
				emitterPos = transform.position;
			}
	        
			// In local mode each RotateAround uses the transform's current axes, so the earlier
			// turns change the later axes.
			if (emitterRotate != Vector3.zero)
			{
				transform.position = transform.position + transform.right * emitterRadius;
				transform.RotateAround(emitterPos, transform.up, emitterRotate.y * timeDelta);
				transform.RotateAround(emitterPos, transform.forward, emitterRotate.z * timeDelta);
				transform.RotateAround(emitterPos, transform.right, emitterRotate.x * timeDelta);
			}
		}
		else
		{
			if (emitterMove != Vector3.zero)
			{
				transform.position = transform.position + emitterMove * timeDelta;
				emitterPos = transform.position;
			}
        
			if (emitterRotate != Vector3.zero)
			{
				transform.position = transform.position + transform.right * emitterRadius;
				transform.RotateAround(emitterPos, Vector3.up, emitterRotate.y * timeDelta);
				transform.RotateAround(emitterPos, Vector3.forward, emitterRotate.z * timeDelta);
				transform.RotateAround(emitterPos, Vector3.right, emitterRotate.x * timeDelta);
			}
		}
	}
	
	/// <summary>
	/// A smaller time than preTime means the system restarted, so the saved pose is restored and
	/// new random factors are drawn.
	/// </summary>
	private void MeshTransform()
	{
		if (preTime > fxSystem.time)
		{
			_meshFilter.transform.localScale = _initScale;
			_meshFilter.transform.localEulerAngles = _initRotation;
			_meshFilter.transform.localPosition = _initMove;
			
			_scaleFactor = new Vector3(
			Random.Range(minScale.x, maxScale.x),
			Random.Range(minScale.y, maxScale.y),
			Random.Range(minScale.z, maxScale.z));
			
			_rotationFactor = new Vector3(
			Random.Range(minRotation.x, maxRotation.x),
			Random.Range(minRotation.y, maxRotation.y),
			Random.Range(minRotation.z, maxRotation.z));
			
			_moveFactor = new Vector3(
			Random.Range(minMove.x, maxMove.x),
			Random.Range(minMove.y, maxMove.y),
			Random.Range(minMove.z, maxMove.z));
			
			_meshFilter.transform.localPosition += _moveFactor;
			_meshFilter.transform.localEulerAngles += _rotationFactor;
		}
		
		// Mesh Always Billboard
		if (useMeshBillboard)
		{
			// LookAt overwrites the rotation, so the random rotation offset is added again on top.
			_meshFilter.transform.LookAt(Camera.main.transform.position);
			_meshFilter.transform.localEulerAngles += _rotationFactor;
		}
		
		// Scale grows linearly; e.g. a factor of (1,1,1) adds 2 to each axis over 2 s.
		_meshFilter.transform.localScale += _scaleFactor * timeDelta;
	}
}
