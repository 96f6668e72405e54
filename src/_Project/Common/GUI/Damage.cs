/*
 * Spawns floating damage numbers as GUIText objects and animates each through three timed phases
 * before destroying it. Add instantiates a DamageText prefab. It takes the prefab from the Fonts
 * asset bundle when AssetBundleManager.Instance exists, and from Resources otherwise. The first
 * bundle request loads asynchronously: damageInfo carries the arguments to funcFontsLoadCompleted,
 * which caches the prefab in _damageRes and spawns the text. Each instance's Update steps through
 * StateValue phases built in Awake and started in Start.
 */
using UnityEngine;

public class Damage : MonoBehaviour
{
    public GUIText _guiText;

    public GameObject goDamage;
    
    public Vector3 scaleOri;
    public Color color;
    public Vector3 position;

    /// <summary>
    /// Prefab cached from the bundle; while it is still null, Add takes the asynchronous load path.
    /// </summary>
    static Object _damageRes = null;
    
    /// <summary>
    /// Holds Add's arguments across the asynchronous bundle load.
    /// </summary>
    public class damageInfo
    {
        public Vector3 pos;
        public string text;
        public Color col;
    }

    public static void Add(Vector3 position, string text, Color clr )
    {
        if (AssetBundleManager.Instance)
        {
            if( _damageRes == null )
            {
                damageInfo info = new damageInfo();
                info.pos = position;
                info.text = text;
                info.col = clr;
                AssetBundleManager.ObjectLoader.LoadBundleObject("Fonts", funcFontsLoadCompleted, info);     
            }
            else
            {
                GameObject goThis = (GameObject)Instantiate(_damageRes);
                goThis.name = "Damage_" + text;

                Damage s = goThis.GetComponent<Damage>();
                s._guiText = goThis.GetComponent<GUIText>();
                s._guiText.text = text;
                // Stored in viewport space (0 to 1 on x and y), the space GUIText positions use in
                // Update.
                s.position = Camera.main.WorldToViewportPoint(position);
                // Alpha is dropped here; Update sets it each frame from the current phase.
                s.color = new Color(clr.r, clr.g, clr.b);
                // Base scale that each phase's scale factor multiplies.
                s.scaleOri = s.guiText.transform.localScale;

                s.goDamage = goThis;
            }
        }
        else
        {
            GameObject goThis = (GameObject)Instantiate(Resources.Load("Data/GUI/Fonts/DamageText"));
            goThis.name = "Damage_" + text;

            Damage s = goThis.GetComponent<Damage>();
            s._guiText = goThis.GetComponent<GUIText>();
            s._guiText.text = text;
            s.position = Camera.main.WorldToViewportPoint(position);
            s.color = new Color(clr.r, clr.g, clr.b);
            s.scaleOri = s.guiText.transform.localScale;

            s.goDamage = goThis;
        }
    }

    /// <summary>
    /// Bundle load callback: caches the DamageText prefab, then spawns the text for the request
    /// that started the load. It does nothing if res is not an ABResource or param is not a
    /// damageInfo.
    /// </summary>
    static void funcFontsLoadCompleted(object res, object param)
    {
        damageInfo info = param as damageInfo;

        ABResource abRes = res as ABResource;
        if (abRes != null)
        {
            if (info != null)
            {
                _damageRes = abRes.GetObject("Data/GUI/Fonts/DamageText");
                if (_damageRes != null)
                {
                    GameObject goThis = (GameObject)Instantiate(_damageRes);
                    goThis.name = "Damage_" + info.text;

                    Damage s = goThis.GetComponent<Damage>();
                    s._guiText = goThis.GetComponent<GUIText>();
                    s._guiText.text = info.text;
                    s.position = Camera.main.WorldToViewportPoint(info.pos);
                    s.color = new Color(info.col.r, info.col.g, info.col.b);
                    s.scaleOri = s.guiText.transform.localScale;

                    s.goDamage = goThis;
                }
            }
        }
    }


    /// <summary>
    /// Index of the running phase in stateInfo; reaching stateInfo.Length ends the animation.
    /// </summary>
    public int state;

	public StateValue[] stateInfo;

	public void Awake()
	{
		// Phase 0 runs 0.1 s with slow-start easing, scale 8 to 1 and alpha 0.5 to 1. Phase 1
		// holds scale 2 and full alpha for 0.2 s. Phase 2 runs 0.4 s linearly, rising 0.3 viewport
		// units while alpha falls 1 to 0. That is about 0.7 s in total.
		stateInfo = new StateValue[3];

		stateInfo[0] = new StateValue();
		stateInfo[0].time = 0.1f;
		stateInfo[0].acceleration = -1;
		stateInfo[0].scale[0] = 8.0f;
		stateInfo[0].scale[1] = 1.0f;
		stateInfo[0].alpha[0] = 0.5f;
		stateInfo[0].alpha[1] = 1.0f;

		stateInfo[1] = new StateValue();
		stateInfo[1].time = 0.2f;
		stateInfo[1].acceleration = 1;
		stateInfo[1].scale[0] = 2.0f;
		stateInfo[1].scale[1] = 2.0f;
		stateInfo[1].alpha[0] = 1.0f;
		stateInfo[1].alpha[1] = 1.0f;

		stateInfo[2] = new StateValue();
		stateInfo[2].time = 0.4f;
		stateInfo[2].scale[0] = 2.0f;
		stateInfo[2].scale[1] = 2.0f;
		stateInfo[2].acceleration = 0;
		stateInfo[2].move[0] = 0.0f;
		stateInfo[2].move[1] = 0.3f;
		stateInfo[2].alpha[0] = 1.0f;
		stateInfo[2].alpha[1] = 0.0f;
	}

	public void Start()
	{
		state = 0;
		// Restarts phase 0's clock, since its start time was taken when Awake constructed it.
		stateInfo[state].m_iStartTime = Time.time;
	}

	public void Update()
	{
		// Guards any frame after the last phase has finished.
		if (state >= stateInfo.Length) return;

		if (stateInfo[state].Update())
		{
			// Moving past the last phase destroys the object; otherwise the next phase's clock
			// starts now. On this switching frame nothing is redrawn.
			if (++state >= stateInfo.Length)
			{
				Destroy(goDamage);
				return;
			}
			stateInfo[state].m_iStartTime = Time.time;
		}
		else
		{
			color.a = stateInfo[state].m_fAlpha;
			guiText.material.color = color;
			guiText.transform.localScale = new Vector3(stateInfo[state].m_fScale * scaleOri.x,
													   stateInfo[state].m_fScale * scaleOri.y,
													   1.0f);
			// The offset is added in viewport units, so 0.3 raises the text by 30% of the screen
			// height.
			guiText.transform.position = new Vector3(position.x, position.y + stateInfo[state].m_fOffsetY, position.z);
		}
	}
}

/// <summary>
/// One timed tween phase that drives alpha, scale and vertical offset from index 0 toward index 1
/// of each pair over time seconds.
/// </summary>
public class StateValue
{
	public float time;
	public int acceleration;
	public float m_fScale;
	public float m_fAlpha;
	public float m_fOffsetY;
	
	public float[] scale = new float[2];
	public float[] move = new float[2];
	public float[] alpha = new float[2];

	/// <summary>
	/// Taken when the object is constructed; owners reset it when the phase actually begins.
	/// </summary>
	public float m_iStartTime = Time.time;

	public StateValue()
	{
		time = 1.0f;
		acceleration = 0;
		scale[0] = 1.0f;
		scale[1] = 1.0f;
		alpha[0] = 1.0f;
		alpha[1] = 1.0f;
		move[0] = 0.0f;
		move[1] = 0.0f;
	}

	/// <summary>
	/// Computes rate = elapsed / time and reshapes it by acceleration: 1 uses sin (fast, then
	/// slow), -1 uses 1 - cos (slow, then fast), anything else stays linear. Example: with time 0.1
	/// and 0.05 s elapsed, rate is 0.5, and acceleration -1 gives 1 - cos(45°) ≈ 0.293. The eased
	/// rate then goes to UICore.ClampRate with each start/end pair.
	/// </summary>
	public bool Update()
	{
		float currentTime = Time.time;
		float deltaTime = currentTime - m_iStartTime;
		float rate = deltaTime / time;
		float accel = rate;
		if (acceleration == 1)
		{
			//Sin(0度→90度 という関数曲線)
			accel = Mathf.Sin(rate * UICore.halfPI);
		}
		if (acceleration == -1)
		{
			accel = 1f - Mathf.Cos(rate * UICore.halfPI);
		}

		m_fAlpha = UICore.ClampRate(accel, alpha[0], alpha[1]);
		m_fScale = UICore.ClampRate(accel, scale[0], scale[1]);
		m_fOffsetY = UICore.ClampRate(accel, move[0], move[1]);

		// Once elapsed exceeds time, the end values are set exactly and true tells the owner to
		// advance.
		if (deltaTime > time)
		{
			m_fAlpha = alpha[1];
			m_fScale = scale[1];
			m_fOffsetY = move[1];

			return true;
		}
		
		return false;
	}
}
