/*
 * Keeps the timer for one buff type. Activating it sets 5 seconds and notifies ClayBuffMgr. Update
 * counts down by deltaTime and deactivates the buff below zero, notifying again. Stop reports a
 * forced stop, while Clear and SetTime change the state without notifying.
 */
using UnityEngine;

public class BuffBase {
	bool bActive;
	float fTime;
	eBuff type;
	ClayBuffMgr clayBuffMgr;
	public BuffBase(eBuff _type, ClayBuffMgr _clayBuffMgr) {
		bActive = false;
		type = _type;
		fTime = 0;
		clayBuffMgr = _clayBuffMgr;
	}

	public void Update(float deltaTime) {
		if (bActive == true) {
			fTime -= deltaTime;
			if (fTime < 0) {
				SetActive(false);
			}
		}
	}

	public bool IsActive() {
		return bActive;
	}

	public void SetActive(bool _active) {
		SetActive(_active, false);
	}

	public void Stop() {
		SetActive(false, true);
	}

	void SetActive(bool active, bool bForce) {
		if (active == true) {
			bActive = true;
			fTime = 5;
			clayBuffMgr.OnActiveBuff(type);
		} else {
			bActive = false;
			fTime = 0;
			clayBuffMgr.OnStopBuff(type, bForce);
		}
	}

	public void Clear() {
		bActive = false;
		fTime = 0;
	}

	public void SetTime(float fBuffTime) {
		fTime = fBuffTime;
	}
}
