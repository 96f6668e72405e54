/*
 * Central player for short sounds. On Start, the clips listed in lstAudioClip are indexed by name.
 * Each Play spawns an "AudioSource" prefab from the ClaySound pool, assigns the clip and hands
 * playback to that object's ClaySoundController. The static Inst points at the live instance from
 * Awake until OnDestroy. The query, stop and volume calls find sounds by scanning this object's
 * child controllers and matching clip names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClaySoundManager : MonoBehaviour {
	SpawnPool PoolSound;
	
	// 오디오 넣을때 이곳에 목록으로 추가하면 끝
	public List<AudioClip> lstAudioClip;
	
    /// <summary>
    /// Maps each clip name to its AudioClip; Add throws if two listed clips share a name.
    /// </summary>
    private Hashtable mapAudioClip = new Hashtable();
	/// <summary>
	/// Base volume multiplied into each Play; it starts at 1 and takes Managers.Audio._BGVolume
	/// once Init runs.
	/// </summary>
	private float volume = 1.0f;
	
	bool bInit = false;
	
	void Init()
	{
		if(bInit == true) return;
		bInit = true;
		
		PoolSound = PoolManager.Pools["ClaySound"];
		
		// 소리 조절
        if (Managers.Audio != null)
		{
            volume = Managers.Audio._BGVolume;
		}
	}

	private static ClaySoundManager instance = null;	
	public static ClaySoundManager Inst
	{
		get{
			return instance;
		}
	}
	
	void Awake()
	{
		instance = this;	
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	// Use this for initialization
	void Start () {
		Init();
		// Init runs first so the pool is ready before any Play can spawn from it.
		foreach(AudioClip Instance in lstAudioClip)
            mapAudioClip.Add(Instance.name, Instance);
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
	
	// 해당 오디오 클립 가져오기
	AudioClip GetClip(string name)
	{
	    // Unknown names yield null, which makes the Play overloads do nothing.
	    if(mapAudioClip.ContainsKey(name))
            return (AudioClip)mapAudioClip[name];
		
		return null;
	}
	
	// 플레이
	public void Play( string name)
	{	
		Play(name, false);
	}
	
	public void Play( string name, bool _loop)
	{	
		AudioClip clip = GetClip(name);
		if( clip != null)
		{
			Transform sound = PoolSound.Spawn(PoolSound.prefabs["AudioSource"]);
			sound.gameObject.audio.clip = clip;
            sound.GetComponent<ClaySoundController>().Play(volume, _loop);
		}
	}
	
	public void Play(string name, float _volume, bool _loop)
	{	
		AudioClip clip = GetClip(name);
		if( clip != null)
		{
			Transform sound = PoolSound.Spawn(PoolSound.prefabs["AudioSource"]);
			sound.gameObject.audio.clip = clip;
			// The requested volume is relative: with a base of 0.8 and _volume 0.5, the sound
			// plays at 0.4.
			sound.GetComponent<ClaySoundController>().Play(volume * _volume, _loop);
		}
	}
	
	public bool IsPlay(string name)
	{
		ClaySoundController[] sounds = gameObject.GetComponentsInChildren<ClaySoundController>();
		
		foreach( ClaySoundController Instance in sounds)
		{
			// Only the first child with a matching clip decides the answer, even if several copies
			// of that clip exist.
			if(Instance.audio.clip.name == name) 
				return Instance.audio.isPlaying;
		}
		
		return false;
	}

	public void Stop(string name)
	{
		ClaySoundController[] sounds = gameObject.GetComponentsInChildren<ClaySoundController>();
		
		foreach( ClaySoundController Instance in sounds)
		{
			if(Instance.audio.clip.name == name) Instance.Stop();
		}
	}
	
	public void Stop(string name, float time)
	{
		ClaySoundController[] sounds = gameObject.GetComponentsInChildren<ClaySoundController>();
		
		foreach( ClaySoundController Instance in sounds)
		{
			// Starts a fade on each matching sound rather than stopping it at once; the
			// controller's Update does the work.
			if(Instance.audio.clip.name == name) Instance.Stop(time);
		}	
	}
	
	public void StopLoop()
	{
		ClaySoundController[] sounds = gameObject.GetComponentsInChildren<ClaySoundController>();
		
		foreach( ClaySoundController Instance in sounds)
		{
			if(Instance.bLoop) Instance.Stop();
		}
	}
	
	public void StopAll()
	{
		ClaySoundController[] sounds = gameObject.GetComponentsInChildren<ClaySoundController>();
		
		foreach( ClaySoundController Instance in sounds)
		{
			Instance.Stop();
		}
	}
	
	public void SetVolumeAll(float _vol)
	{
		volume = _vol;
		
		ClaySoundController[] sounds = gameObject.GetComponentsInChildren<ClaySoundController>();
		
		foreach( ClaySoundController Instance in sounds)
		{
			// Sets the raw value on the current sounds, dropping any per-sound multiplier they
			// were started with; new sounds use it as their base.
			Instance.audio.volume = _vol;
		}
	}
	
	public void SetVolume(string name, float _vol)
	{
		ClaySoundController[] sounds = gameObject.GetComponentsInChildren<ClaySoundController>();
		
		foreach( ClaySoundController Instance in sounds)
		{
			// Scaled by the base volume, so 0.5 with a base of 0.8 gives 0.4.
			if(Instance.audio.clip.name == name) Instance.audio.volume = volume * _vol;
		}
	}
	
	void OnDestory()
	{
		instance = null;
	}
}
