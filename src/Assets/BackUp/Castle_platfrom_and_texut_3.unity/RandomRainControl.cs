/*
 * Varies the emission rate of a group's rain particle systems at random intervals. Awake gathers
 * every child ParticleSystem whose name lacks "10x10". Update counts a timer down, and once it
 * goes negative RandomRain gives all of them one new rate and sets a new wait.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomRainControl : MonoBehaviour 
{
	public int mMaxChageTime = 20;
	public int mMinChageTime = 10;

	public float mMaxRainEmissionRate = 300.0f;
	public float mMinRainEmissionRate = 10.0f;

	List<ParticleSystem> mPSList = new List<ParticleSystem>();

	float fChangeTime = 0.0f;

	// Use this for initialization
	void Awake ()
	{
		ParticleSystem[] ar = gameObject.GetComponentsInChildren<ParticleSystem>();

		foreach( ParticleSystem p in ar )
		{
			if( p.name.Contains("10x10") == false )
			{
				mPSList.Add( p );
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if( fChangeTime < 0.0f )
			RandomRain();

		fChangeTime -= Time.deltaTime;
	}

	void RandomRain()
	{
		// The int overload of Random.Range excludes its maximum, so with 10 and 20 the next change
		// comes after 10 to 19 seconds. The float rate below can reach its maximum.
		fChangeTime = Random.Range(mMinChageTime, mMaxChageTime);

		float fRate = Random.Range(mMinRainEmissionRate, mMaxRainEmissionRate);

		foreach( ParticleSystem p in mPSList )
		{
			p.emissionRate = fRate ;
		}
	}
}
