/*
 * Plays game audio through one registered instance. Awake adds a voice source, a UI source, a
 * looping background source and a listener, and subscribes to scene changes. On a scene change the
 * code picks the zone's background track, gathers the other active sources that have clips as
 * ambient, and starts a fade-out that Update drives. Once the volume reaches 0.2, the new clip is
 * loaded asynchronously and the source is held at _BGVolume. Zone type 5 or ChangeEventSnd
 * switches to event mode, which loads an event track once instead. Effects play on short-lived
 * objects, and voices load by name or from a bundle.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
	public enum EUIAudioClip
	{
		Click = 0,
		Speech,
		Reward,
	}
	
	private List<AudioSource>	mAmbientSource = new List<AudioSource>();
	private AudioSource			mUISource;
	public AudioSource			_curBgAudioSrc;
	private AudioSource			mVoiceSource;
	public float				mVoiceVolume = 1.0f;
	private bool				_eventMode = false;
	private bool				_playMusic = true;
	public bool 				_skipSettinBGM = false;

	private const float			MAX_EFFECT_VOLUME = 0.8f; //Effect 사운드 기본 볼륨 
	private const float			MAX_BG_VOLUME = 0.3f; //Background Music 사운드 기본 볼륨 
	private const float			VOLUM_DENSITY = 0.06f; //볼륨 밀도

	
	public float				_effectVolume = 0.5f;
	public float				_BGVolume = 0.8f;
	public float				_ambientVolume = 0.5f;
	private float				_preAmbientVolume = -1.0f;

	public float				_masterVolume{
		get{return AudioListener.volume;}
		set{AudioListener.volume = value;}
	}
	
	public  string _strCurSceneBGM;
	private string			_strEventBGM;
	private bool			_eventBGMPlay;
	
	private List<AudioClip> clips = new List<AudioClip>();
	
	private static AudioManager		_audioMgr;
	
	public bool				IsAudioReady = false;
	
	private float	fAudioFadeTime = 0;
	
	public enum SndState
	{
		eFadeIn,
		eFadeOut,
		eNone,
	}
	
	private SndState curState;
		
	public static AudioManager Instance
	{
		get	{return _audioMgr;}
	}
	
	void Awake()
	{
		_audioMgr = this;
		
		_eventMode = false;
		_playMusic = true;
		
		AssetBundleManager.OnSceneChange += OnSceneChange;
		
		mVoiceSource = gameObject.AddComponent<AudioSource>();
		mVoiceSource.loop = false;
		
		mUISource = gameObject.AddComponent<AudioSource>();
		mUISource.loop = false;
		
		_curBgAudioSrc = gameObject.AddComponent<AudioSource>();
		_curBgAudioSrc.loop = true;

		gameObject.AddComponent<AudioListener>();
	}
	
	public void OnSceneChange()
	{
		// Resetting to -1 makes the next SndUpdate apply _ambientVolume to the newly gathered
		// ambient sources.
		_preAmbientVolume = -1;
		
		// _skipSettinBGM is consumed once, keeping a track chosen before the change instead of the
		// zone's own.
		if (_skipSettinBGM)
		{
			_skipSettinBGM = false;
		}
		else
		{
			_strCurSceneBGM = TableHelper.GetBGM(Managers.Procedure.sCurZoneID);
		}
		
		mAmbientSource.Clear();
		
		// FindObjectsOfType returns only active objects. Sources without a clip, the manager's own
		// three sources and any source with the clip named Loading are left out.
		AudioSource[] allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
			
		foreach( AudioSource aud in allAudioSources ){
			if( aud == null || aud.clip == null ){
				continue;
			}
			
			if( aud != mVoiceSource && aud != mUISource && aud != _curBgAudioSrc &&
				aud.clip.name != "Loading" )
				mAmbientSource.Add(aud);
		}
		
		if( TableHelper.GetZoneType( (ushort)Managers.Procedure.sCurZoneID) == 5 ){
			_eventMode = true;
		}else{
			_eventMode = false;
		}
		
		_eventBGMPlay = false;
		IsAudioReady = false;
		// The fade-out starts at 0.6 of _BGVolume. With _BGVolume 0.8 and a fall of 1.6 per
		// second, it reaches 0.25 (0.8 times 0.25 is the 0.2 threshold) after about 0.22 seconds.
		// With _BGVolume 0.3 or less, the start is already under 0.2, so loading begins on the
		// first eligible frame.
		fAudioFadeTime = 0.6f;
		curState = SndState.eFadeOut;
	}
	
	public void ChangeBGM(string szBGM)
	{
		IsAudioReady = false;
		
		_strCurSceneBGM = szBGM;
		fAudioFadeTime = 0.6f;
		curState = SndState.eFadeOut;
	}
	
	void Update()
	{
		SndUpdate();
	}
	
	public void MusicOnOff()
	{
		// Toggling overwrites the master volume with 0.5 or 0, so any earlier _masterVolume value
		// is lost.
		_playMusic = _playMusic?false:true;
		
		if( _playMusic )
			AudioListener.volume = 0.5f;
		else
			AudioListener.volume = 0;
	}
	
	public AudioSource Play(AudioClip clip)
	{		
		return Play(clip, transform, _effectVolume, 1.0f);
	}
	
	public AudioSource Play(AudioClip clip,Transform emitter	)
	{		
		return Play(clip, emitter, _effectVolume, 1.0f);
	}
	
	public AudioSource Play(AudioClip clip,Transform emitter,float	volume)
	{		
		return Play(clip, emitter, volume, 1.0f);
	}
	
	/// <summary>
	/// The object is parented to the emitter so the sound follows it, and it is destroyed after the
	/// clip's length.
	/// </summary>
	public AudioSource Play(AudioClip clip, Transform emitter, float volume, float pitch){
		//Create an empty game object
		GameObject go = new GameObject ("Audio: " + clip.name);
		go.transform.position = emitter.position;
		go.transform.parent = emitter;
		
		//Create the source
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play ();
		Destroy (go, clip.length);
		return source;
	}
	
	public AudioSource Play(AudioClip clip, Vector3 point){
		return Play(clip, point, _effectVolume, 1.0f);
	}
	
	public AudioSource Play(AudioClip clip, Vector3 point, float volume){
		return Play(clip, point, volume, 1.0f);
	}
	
	/// <summary>
	/// A null clip is logged and null is returned. Otherwise the object stays at the given point.
	/// </summary>
	public AudioSource Play(AudioClip clip, Vector3 point, float volume, float pitch){
		if (clip == null) {
			Managers.DebugLog ("AudioSource Play() AudioClip NULL!!");
			return null;
		}	

		GameObject go = new GameObject ("Audio: " + clip.name);
		go.transform.position = point;
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play ();
		Destroy (go, clip.length);
		return source;
	}
	
	private void	SndUpdate()
	{
		if( _eventMode )
		{
			EventSndUpdate();
		}else
		{
			if( IsAudioReady == false )
				SceneSndUpdate();
			else
			{
				if( _curBgAudioSrc )
					_curBgAudioSrc.volume = _BGVolume;
			}
		}

		// Ambient volume is reapplied only when it changes, and sources destroyed since the scene
		// change are skipped.
		if( _preAmbientVolume != _ambientVolume )
		{
			foreach( AudioSource info in mAmbientSource )
				if( info )
					info.volume = _ambientVolume;

			_preAmbientVolume = _ambientVolume;
		}
	}
	
	private void	SceneSndUpdate()
	{
		// Scene music waits until the player's own entity has its shape loaded or the customizing
		// state is active. It does nothing while the entity manager has no instance.
		if(!EntityMgr.CheckInstance())
			return;
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if ((myself != null && myself.IsShapeLoad) || (Managers.Procedure != null && Managers.Procedure.CurrentStateType == typeof (CharacterCustomizing)))
		{
			switch( curState )
			{
			case SndState.eFadeIn:
				_curBgAudioSrc.volume = Mathf.Lerp(0, _BGVolume, fAudioFadeTime);
				if( _curBgAudioSrc.volume >= _BGVolume )
				{
					curState = SndState.eNone;
				}
				else
					fAudioFadeTime += Time.deltaTime * 1.75f;
				break;
			case SndState.eFadeOut:
				Managers.FamilyData.option.SoundSet();

				_curBgAudioSrc.volume = Mathf.Lerp(0, _BGVolume, fAudioFadeTime);
				if( _curBgAudioSrc.volume <= 0.2f )
				{
					// IsAudioReady turns true as soon as the load is requested, so from the next
					// frame SndUpdate stops calling here and just holds the volume at _BGVolume.
					LoadSceneSnd(_BGVolume);
					curState = SndState.eFadeIn;
					IsAudioReady = true;
				}
				else
					fAudioFadeTime -= Time.deltaTime * 1.6f;
				break;
			}
		}
	}
	
	void	LoadSceneSnd(float vol)
	{
		if (_strCurSceneBGM != null && _strCurSceneBGM != string.Empty)
		{
			// Only the last '/' segment of the path names the object to load, so a/b/Town loads
			// Town. The target volume rides along as the callback parameter.
			string[] arrays = _strCurSceneBGM.Split(new char[]{'/'});		
			AssetBundleManager.ObjectLoader.LoadObject(arrays[arrays.Length-1], funcAudioBGClipLoadCompleted, vol);
		_curBgAudioSrc.loop = true;
		}
	}
	
	public	void	LoadSceneSndPublic()
	{
		LoadSceneSnd(_BGVolume);
	}
	
	void	funcAudioBGClipLoadCompleted(object res, object param)
	{
		AudioClip aud = res as AudioClip;
		
		if( aud != null )
		{
			PMOMemCheck memCheck = new PMOMemCheck("AudioManager");
			
			_curBgAudioSrc.clip = aud;
			_curBgAudioSrc.Play();
			// param is the float volume passed to LoadObject, applied after Play starts the new
			// clip.
			_curBgAudioSrc.volume = (float)param;
			
			memCheck.Check(_strCurSceneBGM);
		}
	}
	
	void	EventSndUpdate()
	{
		// _eventBGMPlay makes this run once per ChangeEventSnd. The track loads only when the
		// source holds a different clip; otherwise just its volume is restored.
		if( _eventBGMPlay == false )
		{
			if( _strEventBGM != null && _strEventBGM != string.Empty)
			{
				if( _curBgAudioSrc.clip == null || (_curBgAudioSrc.clip != null && _curBgAudioSrc.clip.name != _strEventBGM ) )
				{
					AssetBundleManager.ObjectLoader.LoadObject(_strEventBGM, funcAudioBGClipLoadCompleted, _BGVolume);
				}
				else
					_curBgAudioSrc.volume = _BGVolume;
			}
			
			_eventBGMPlay = true;
		}
	}
	
	public	void	ChangeEventSnd(string szSndName, bool bEventStart)
	{
		_eventMode = bEventStart;
		
		// The string "null" switches event mode without touching the event track or the fade
		// state.
		if( szSndName == "null" )
			return;

		_eventBGMPlay = false;
		_strEventBGM = szSndName;
		
		// Leaving an event silences the background source and restarts the fade-out, so the scene
		// track loads again.
		if( bEventStart == false )
		{
			IsAudioReady = false;
			_curBgAudioSrc.volume = 0;
			curState = SndState.eFadeOut;
		}
	}
	
	public	void	PushButtonSnd()
	{
		PlayOneShot(EUIAudioClip.Click);
	}
	
	public	void	ReceiveRewardSnd()
	{
		PlayOneShot(EUIAudioClip.Reward);
	}
	
	public	void	LoadAudioClip()
	{
		AssetBundleManager.ObjectLoader.LoadObject("UI_ButtonClick", funcUIAudioClipLoadCompleted, null);
		AssetBundleManager.ObjectLoader.LoadObject("UI_Dialog", funcUIAudioClipLoadCompleted, null);
		AssetBundleManager.ObjectLoader.LoadObject("UI_Rullet_end_1", funcUIAudioClipLoadCompleted, null);
	}
	
	void	funcUIAudioClipLoadCompleted(object res, object param)
	{
		AudioClip	aud = res as AudioClip;
		
		if( aud != null )
		{
			clips.Add(aud);
		}
	}
	
	public	void	PlayOneShot(EUIAudioClip index)
	{
		// index is a position in clips, which fills in the order loads finish. Until enough clips
		// exist, the call does nothing.
		if (clips.Count <= (int)index)
			return;
		
		if(mUISource)
		{
			mUISource.volume = this._effectVolume;
			mUISource.PlayOneShot(clips[(int)index]);
		}
	}
	
	public	void	Play( string szSound )
	{
		string[] arrays = szSound.Split(new char[]{'/'});		
		AssetBundleManager.ObjectLoader.LoadObject(arrays[arrays.Length-1], funcAudioClipLoadCompleted, null);
	}
	
	public	void	Play( string szSound, Entity entity )
	{
		string[] arrays = szSound.Split(new char[]{'/'});		
		// The entity is passed as the callback parameter, and its position is read when the clip
		// arrives. The sound is dropped if the entity or its object is gone.
		AssetBundleManager.ObjectLoader.LoadObject(arrays[arrays.Length - 1], funcAudioClipLoadCompleted_Bundle, entity);
	}
	
	void	funcAudioClipLoadCompleted(object res, object param)
	{
		AudioClip	aud = res as AudioClip;
		
		if( aud != null )
		{
			Play(aud);
		}
	}
	
	void	funcAudioClipLoadCompleted_Bundle(object res, object param)
	{
		Entity en = param as Entity;
		AudioClip aud = res as AudioClip;
		
		if( aud != null && en != null && en.entityGO != null )
		{
			Play(aud, en.entityGO.transform.position);
		}
	}
	
	public	void	PlayVoice(int dwID, string szVoice)
	{
		if(mVoiceSource)
		{
			string[] arrays = szVoice.Split(new char[]{'/'});		
			AssetBundleManager.ObjectLoader.LoadObject(arrays[arrays.Length-1], funcVoiceClipLoadCompleted, null);
		}
	}
	
	/// <summary>
	/// A failed or non-clip load reports through ErrorVoice instead of playing.
	/// </summary>
	void	funcVoiceClipLoadCompleted(object res, object param)
	{
		AudioClip	aud = res as AudioClip;
		
		if(aud)
		{
			mVoiceSource.volume = mVoiceVolume;
			mVoiceSource.clip = aud;
			mVoiceSource.Play();
		}
		else
		{
			Managers.uiDialog.ErrorVoice();
		}
	}
	
	/// <summary>
	/// Voice Clip 가 Loading 이 되어 있는지 검사
	/// </summary>
	/// <returns>
	/// 로딩이 되어있지 않으면 false
	/// </returns>
	public	bool	IsClipLoaded()
	{
		// The clip stays assigned after playback ends until StopVoice clears it, so this reports
		// loaded, not playing.
		return (mVoiceSource) ? mVoiceSource.clip != null : false;
	}
	
	public	bool	IsPlayingVoice()
	{
		return (mVoiceSource) ? mVoiceSource.isPlaying : false;
	}
	
	public	void	PlayVoice(string szFullPath)
	{
		string[] arrays = szFullPath.Split(new char[]{'/'});
		string strFolder = "Data/SoundTest/";
		// The Data/SoundTest/ prefix is stripped, then the first segment of the rest names the
		// bundle, while the full path names the asset inside it. For example,
		// Data/SoundTest/npc/hi loads bundle npc and asset Data/SoundTest/npc/hi.
		string strfilename = szFullPath.Replace(strFolder, string.Empty);
		PlayVoice(strFolder, strfilename);
	}
	
	public	void	PlayVoice(string szFolder, string szVoice)
	{
		if(mVoiceSource)
		{
			string[] arrays = szVoice.Split(new char[]{'/'});
			string bundlename = arrays[0];
			
			AssetBundleManager.ObjectLoader.LoadBundleObject(bundlename, funcSoundLoad, (szFolder+szVoice));
		}
	}
	
	void funcSoundLoad(object res, object param)
	{
		ABResource bundle = res as ABResource;
		
		if(bundle != null)
		{
			AudioClip	aud = bundle.GetObject((string)param, typeof(AudioClip)) as AudioClip;
			
			if(aud)
			{
				mVoiceSource.volume = mVoiceVolume;
				mVoiceSource.clip = aud;
				mVoiceSource.Play();
			}
			else
			{
				Managers.uiDialog.ErrorVoice();
			}
		}
		else
			Managers.uiDialog.ErrorVoice();
	}
	
	public	void	StopVoice()
	{
		if(mVoiceSource)
		{
			mVoiceSource.Stop();
			mVoiceSource.clip = null;
		}
	}
	
	public static bool IsReady
	{
		get
		{
			return true;
		}
		set
		{
			// The setter forwards to the registered instance's IsAudioReady.
			AudioManager.Instance.IsAudioReady = value;
		}
	}
	
	public void PlayItemUseSound(int nItemID)
	{
		// The item's model name doubles as the sound path. Empty names and "none" play nothing.
		string szItemModelName	= TableHelper.GetItemModelName(nItemID);
		if(!string.IsNullOrEmpty(szItemModelName))
		{
			if(szItemModelName != "none")
			{
				Play(szItemModelName);
			}
		}
	}
}
