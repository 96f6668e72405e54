/*
 * Plays one pooled audio source and hands it back to the "ClaySound" pool when it finishes. Play
 * sets volume, pan and loop; a non-looping sound schedules Stop after the clip's length.
 * Stop(time) instead starts a fade that Update runs each frame, and Update calls Stop once the
 * volume falls to 0.01.
 */
using UnityEngine;
using System.Collections;

public class ClaySoundController : MonoBehaviour {
	SpawnPool PoolSound;
	bool bInit = false;
	bool bStopTimer = false;
	float fStopTime = 0;

	public bool bLoop = false;
	
	void Start()
    {
		Init();
    }

	/// <summary>
	/// Runs only once, and is called from both Start and every Play, so the pool reference exists
	/// even when Play arrives before Start.
	/// </summary>
	void Init()
	{
		if(bInit) return;
		bInit = true;
		
		PoolSound = PoolManager.Pools["ClaySound"];
	}
	
	void Update () 
    {
		if(bStopTimer == true)
		{
			if(fStopTime > 0)
			{
				// The fade speed scales with the given time: with time 5, volume drops by 0.5 per
				// second, so a sound at 1.0 reaches 0.01 in about two seconds.
				float factor = Time.deltaTime * (fStopTime * 0.1f);
				audio.volume -= factor;
				if(audio.volume <= 0.01f)
				{
					Stop();
					bStopTimer = false;
				}
			}
		}
    }

	public void Play(float _vol, bool _loop)
	{
		Init();
		if (gameObject.activeSelf == false)
			return;
		if (audio.clip == null)
			return;
			
		audio.volume = _vol;
        audio.pan = 0;
		// bLoop mirrors the loop flag so the manager's StopLoop can find looping sounds.
		audio.loop = bLoop = _loop;
		bStopTimer = false;
		audio.Play();
		
		if(_loop == false)
		{
			StartCoroutine(CompletedPlaySound(audio.clip.length));
		}
	}

    public void Play(float _vol, bool _loop, float pan)
    {
        Init();

        if (gameObject.activeSelf == false)
            return;
        if (audio == null)
            return;

        audio.volume = _vol;
        audio.pan = pan;
        audio.loop = bLoop = _loop;
        bStopTimer = false;
        audio.Play();

        if (_loop == false)
        {
            StartCoroutine(CompletedPlaySound(audio.clip.length));
        }
    }

    IEnumerator CompletedPlaySound(float playTime)
    {
        yield return new WaitForSeconds(playTime);

        Stop();
    }
	
	public void Stop(float time)
	{
		fStopTime = time;
		bStopTimer = true;
	}
	
	public void Stop()
	{
		audio.Stop();

		// Besides silencing the source, Stop hands this object back to the ClaySound pool it was
		// spawned from.
		PoolSound.Despawn(transform);
	}
	
	public void Pause( bool bPause )
	{
		if( bPause )
		{
			audio.Pause();	
		}
		else
		{
			audio.Play();	
		}
	}
}
