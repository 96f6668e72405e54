/*
 * Runs a pooled clay target that flies a parabolic arc from its pattern's launch point, hands
 * itself between the left and right crosshairs, and reports hits and misses to ClayShooting.
 * SetObjectInfo supplies the data and Shoot starts the flight. FixedUpdate moves and spins the
 * clay. Update switches crosshairs at each aim line and passes and despawns the clay once it is
 * off-screen or falls low. Hit, Dynamite and Pass change score, combo, damage and chances through
 * clayShooting and ClayState. GetReachTime and GetHeight let Aimed predict where to intercept.
 */
using UnityEngine;
using System;

public class Clay : MonoBehaviour {
	private const float FIXED_TIMESTEP = 0.02f;

	SpawnPool PoolClays;
	protected SpawnPool PoolEffect;
	protected SpawnPool PoolUpScore;
	
	public eClayType Type = eClayType.UNKNOWN;
	public _ClayShooter shooter;
	public bool bBroken = false;
	public eBuff buffType = eBuff.NONE;
	// 게임의 모드에 따른 데이터
	public int nHp = 1;
	public _ObjectInfo objInfo;

	public _PatternObj patternObj;

	public float speedX = 800.0f;
	public float speedY = 15.0f;
	// 테스트를 위해 낙하 속도를 로컬에 둔다.
	public float startX = 800.0f;
	public float m_nPowerY = 15.0f;
	public float m_nGravity = 20.0f;

	float playTime = 0;
	
	protected Vector3 Move = Vector3.zero;
	public Transform tf;
	public bool testShoot = false;
	protected bool bDown = false;
	protected Transform rotTf;

	Animation clyAni;
	GameObject backLight;

	protected int target = 0;
	public Aimed targetAimed = null;

	protected ClayShooting clayShooting;

	protected Vector3 vRot = Vector3.zero;

	protected float[] targetLine = new float[2];

	protected bool bInit = false;

	/// <summary>
	/// The bInit guard makes this run once per instance, even though both Start and every Shoot of
	/// a pooled clay call it.
	/// </summary>
	protected virtual void Init() {
		if (bInit == false) {
			bInit = true;

			PoolClays = PoolManager.Pools["Clays"];
			PoolEffect = PoolManager.Pools["Effect"];
			PoolUpScore = PoolManager.Pools["UpScore"];

			clyAni = GetComponentInChildren<Animation>();

			tf = transform;
			rotTf = transform;

			// A single child sprite is toggled on its own. With several, the first one's parent is
			// toggled so all of them switch together. With none, the backlight calls are skipped.
			tk2dSprite[] lightSprites = GetComponentsInChildren<tk2dSprite>();
			if (lightSprites.Length == 1) {
				backLight = lightSprites[0].gameObject;
			} else if (lightSprites.Length > 1) {
				backLight = lightSprites[0].transform.parent.gameObject;
			} else {
				backLight = null;
			}
		}
	}

	void Awake() {
	}

	void Start() {
		Init();

	}

	public virtual void FixedUpdate() {
		if (bBroken == false) {
			// Time is scaled by the controller's global speed and the pattern's timeSpeed, so
			// either one slows both the height and the horizontal travel.
			calz(Time.deltaTime * clayShooting.speed  * patternObj.timeSpeed);
			// The new y is compared before it is assigned, so bDown is true only while the arc is
			// descending.
			bDown = Move.y < tf.localPosition.y;
			tf.localPosition = Move;
			if (rotTf) {
				// Spins the clay 300 degrees per second about z.
				vRot.z += 300 * Time.deltaTime;
				rotTf.localEulerAngles = vRot;
			}
		}
	}

	public virtual void Update() {
		if (bBroken) {
			if (clyAni) {
				if (clyAni.isPlaying == false) {
					HideClay();
				}
			}
		} else {
			if (targetAimed != null) {
				if (speedX > 0) {
					// targetLine holds the first and second crosshair x along the flight path.
					// Example: the left crosshair is at -300 and fAimedSize is 50; passing x =
					// -250 hands the clay to the right crosshair and flags both for refresh.
					if (tf.localPosition.x > targetLine[target] + clayShooting.fAimedSize) {
						// 가늠쇠 변경
						if (target == 0) {
							target++;
							if (clayShooting) {
								if (clayShooting.leftAimed.target == this) {
									// 현재 날라가는 표적을 목표로 하고있는 가늠쇠
									clayShooting.leftAimed.target = null;
									clayShooting.bLeftRefresh = true;
								}
								clayShooting.bRightRefresh = true;
								targetAimed = clayShooting.rightAimed;
							}
						} else if (target == 1) {
							if (clayShooting.rightAimed.target == this) {
								// 현재 날라가는 표적을 목표로 하고있는 가늠쇠
								clayShooting.rightAimed.target = null;
								clayShooting.bRightRefresh = true;
							}
						}
					}

					// Passing x 700, or falling below -420 while descending, counts as a miss. A
					// clay launched low is therefore not removed while it is still rising.
					if (Move.x > 700.0f || (bDown == true && Move.y < -420.0f)) {
						Pass();
						HideClay();
					}
				} else {
					// This mirrors the right-moving case above, with the lines compared on the
					// negative side.
					if (tf.localPosition.x < targetLine[target] - clayShooting.fAimedSize) {
						// 가늠쇠 변경
						if (target == 0) {
							target++;
							if (clayShooting) {
								if (clayShooting.rightAimed.target == this) {
									// 현재 날라가는 표적을 목표로 하고있는 가늠쇠
									clayShooting.rightAimed.target = null;
									clayShooting.bRightRefresh = true;
								}
								targetAimed = clayShooting.leftAimed;
								clayShooting.bLeftRefresh = true;
							}
						} else if (target == 1) {
							if (clayShooting.leftAimed.target == this) {
								// 현재 날라가는 표적을 목표로 하고있는 가늠쇠
								clayShooting.leftAimed.target = null;
								clayShooting.bLeftRefresh = true;
							}
						}
					}

					if (Move.x < -700.0f || (bDown == true && Move.y < -420.0f)) {
						Pass();
						HideClay();
					}
				}
			}
		}
	}

    void cal1()
    {
        speedY += -m_nGravity * Time.deltaTime;
        Move.y += speedY;
        Move.x += speedX * Time.deltaTime;
    }

    /// <summary>
    /// The height is closed-form, y = powerY·t − ½·gravity·t² above pos.y, so it never drifts; x
    /// advances linearly. speedY holds this height offset, not a velocity. Example: powerY 15 and
    /// gravity 20 give the peak at t = 0.75 and 5 units up at t = 1.
    /// </summary>
    protected void calz(float _deltaTime)
    {
        playTime += _deltaTime;
        speedY = m_nPowerY * playTime + 0.5f * -m_nGravity * playTime * playTime;
        Move.y = speedY + patternObj.pos.y;
        Move.x += speedX * _deltaTime;
    }

    /// <summary>
    /// Copies the pattern's launch values and zeroes playTime, so a reused pooled clay restarts its
    /// arc.
    /// </summary>
    void ShootInit()
    {
        m_nPowerY = patternObj.nPowerY;
        m_nGravity = patternObj.nGravity;
        playTime = 0;
        speedX = patternObj.nSpeedX;
        speedY = m_nPowerY;
    }

	public void Shoot(_ClayShooter _shooter, ClayShooting _clayShooting) {
		Init();
        ShootInit();

		clayShooting = _clayShooting;
        shooter = _shooter;

		// The left shooter launches from -pos.x toward +x. The right shooter launches from +pos.x
		// with speedX negated.
		if (shooter == _ClayShooter.LEFT_SHOOTER) {
			// 오른쪽으로 나감
			Move.Set(-patternObj.pos.x, patternObj.pos.y, patternObj.pos.z);
			tf.localPosition = Move;

			target = 0;
			targetLine[0] = clayShooting.leftAimedPos.x;
			targetLine[1] = clayShooting.rightAimedPos.x;
			targetAimed = clayShooting.leftAimed;
			// If the launch point already lies past the first line, tracking starts on the second
			// crosshair.
			if (tf.localPosition.x > targetLine[target] + clayShooting.fAimedSize) {
				target++;
				targetAimed = clayShooting.rightAimed;
			}
		}
		else if (shooter == _ClayShooter.RIGHT_SHOOTER) {
			// 왼쪽으로 나감
			speedX = -speedX;
			Move.Set(patternObj.pos.x, patternObj.pos.y, patternObj.pos.z);
			tf.localPosition = Move;

			target = 0;
			targetLine[0] = clayShooting.rightAimedPos.x;
			targetLine[1] = clayShooting.leftAimedPos.x;
			targetAimed = clayShooting.rightAimed;
			if (tf.localPosition.x < targetLine[target] - clayShooting.fAimedSize) {
				target++;
				targetAimed = clayShooting.leftAimed;
			}
		}

		// Resets the reuse state: the clay is unbroken, the backlight is on, and the "Stop" clip
		// plays when it exists.
		bBroken = false;
		if (backLight) {
			backLight.SetActive(true);
		}

		if (clyAni) {
			if (clyAni["Stop"] != null) {
				bool bResult = clyAni.Play("Stop");
			}
		}
	}

	/// <summary>
	/// Each hit lowers nHp without going below zero. The fire effect is mirrored when the clay is
	/// on the right half of the screen.
	/// </summary>
	public virtual void Hit(eHit _Hit) {
		if (nHp > 0) {
			nHp--;
		}
		Transform fire = null;
		if (tf.localPosition.x > 0) {
			fire = PoolEffect.Spawn(PoolEffect.prefabs["Fire"]
									, tf.position + new Vector3(0, 0, -10)
									, Quaternion.Euler(0, 180, 0));
		} else {
			fire = PoolEffect.Spawn(PoolEffect.prefabs["Fire"]
										, tf.position + new Vector3(0, 0, -10)
										, Quaternion.identity);
		}
		fire.localScale = new Vector3(2, 2, 2);
		tk2dSpriteAnimator anim = fire.GetComponent<tk2dSpriteAnimator>();

		if (clayShooting.IsFever() || objInfo.objectIndex == 2) {
			anim.Play("Fever_Attack");
		} else {
			anim.Play("Fire");
		}

		// A bComboStop of 1 breaks the combo; any other value extends it.
		if (objInfo.bComboStop == 1) {
			clayShooting.ClayCombo(false);
		} else {
			clayShooting.ClayCombo(true);
		}

		if (nHp == 0) {
			// 타격에 성공
			if (objInfo.bComboStop == 0 && _Hit == eHit.Perfect) {
				// PERFECT!! bonus chance
				clayShooting.AddChance();
			}

			// Example: basic 100, hitScore[hit] 50 and a festival optType7 of 20 on a Perfect give
			// 100 + 50 + 20 = 170, shown with a perfect value of 20.
			if (objInfo.nBasicScore > 0) {
				int nPerfect = 0;
				int nScore = 0;
				
				nScore = objInfo.nBasicScore;
				nScore += clayShooting.gameSetting.hitScore[(int)_Hit];

				if (Managers.kingdomFestival.optType7 > 0 && _Hit == eHit.Perfect) {
					nPerfect = Managers.kingdomFestival.optType7;
					nScore += Mathf.RoundToInt(objInfo.nBasicScore * (Managers.kingdomFestival.optType7 * 0.01f));
				}

				EffectUpInfo(_Hit, nScore, nPerfect);

				ClayState.Inst.gameData.Score += nScore;
			}

			if (objInfo.nDamage > 0) {
				// A bomb deals its damage only when AddBuff accepts it.
				if (buffType == eBuff.BOMB) {
					if (clayShooting.AddBuff(buffType, null)) {
						clayShooting.Damage(objInfo.nDamage);
					}
				} else {
					clayShooting.Damage(objInfo.nDamage);
				}
			}
		} else {
			// 점수만
			if (objInfo.nHitScore > 0) {
				ClayState.Inst.gameData.Score += objInfo.nHitScore;

				EffectUpInfo(_Hit, objInfo.nHitScore, 0);
			}
		}
	}

	void EffectUpInfo(eHit hit, int nScore, int nPerfect) {
		// The -500 z offset puts the popup in front of the clay.
		Transform effUp = PoolUpScore.Spawn(PoolUpScore.prefabs["UpInfo"], tf.position + new Vector3(0, 0, -500f), Quaternion.identity);
		EffectDeSpawnUpInfo upInfo = effUp.GetComponent<EffectDeSpawnUpInfo>();
		upInfo.Play(hit, nScore, nPerfect);
	}

	void EffectUpScore(int nScore) {
		Transform effUp = PoolUpScore.Spawn(PoolUpScore.prefabs["UpScore"], tf.position + new Vector3(0, -50.0f, -120.0f), Quaternion.identity);
		EffectDeSpawnUpScore upScore = effUp.GetComponent<EffectDeSpawnUpScore>();
		upScore.PlayScore(nScore);
	}

	/// <summary>
	/// Kills the clay outright and awards only the basic score, with no combo, chance or damage.
	/// The effect is mirrored by flight direction, not by screen side.
	/// </summary>
	public virtual void Dynamite() {
		nHp = 0;
		Transform fire = null;
		if (speedX > 0) {
			fire = PoolEffect.Spawn(PoolEffect.prefabs["Fire"]
									, tf.position + new Vector3(0, 0, -10)
									, Quaternion.Euler(0, 180, 0));
		} else {
			fire = PoolEffect.Spawn(PoolEffect.prefabs["Fire"]
									, tf.position + new Vector3(0, 0, -10)
									, Quaternion.identity);
		}
		tk2dSpriteAnimator anim = fire.GetComponent<tk2dSpriteAnimator>();
		if (clayShooting.IsFever()) {
			anim.Play("Fever_Attack");
		} else {
			anim.Play("Fire");
		}

		if (objInfo.nBasicScore > 0) {
			ClayState.Inst.gameData.Score += objInfo.nBasicScore;
		}
	}

	public void Broken() {
		// FixedUpdate stops moving a broken clay. Update despawns it once the "broken" animation
		// stops playing.
		bBroken = true;

		if (clyAni) {
			bool bResult = clyAni.Play("broken");
			if (backLight) {
				backLight.SetActive(false);
			}
		}
	}

	public virtual void Pass() {
		// A negative pass score applies only while the player still has hp, and the total is
		// clamped at 0. Afterwards the clay drops its crosshair and ClayShooting releases it.
		if (objInfo.nPassScore < 0 && clayShooting.Hp > 0) {
			ClayState.Inst.gameData.Score += objInfo.nPassScore;
			if (ClayState.Inst.gameData.Score < 0) {
				ClayState.Inst.gameData.Score = 0;
			}
		}
		if (objInfo.nPassDamage > 0) {
			clayShooting.Damage(objInfo.nPassDamage);
		}
		if (objInfo.bPassComboStop == 1) {
			// 콤보중단
			clayShooting.ClayCombo(false);
		}
		
		targetAimed = null;
		if (clayShooting) {
			clayShooting.ReleaseClay(this);
		}
	}

	public void HideClay() {
		// The component is disabled before despawning, so Update and FixedUpdate stop for the
		// pooled object.
		enabled = false;
		PoolClays.Despawn(transform);
	}

	// 지정 픽셀 X좌표까지 날라가는 시간 리턴
	public float GetReachTime(float pixelX) {
        // Divides the distance still to travel by the pattern's nSpeedX, without
        // clayShooting.speed or timeSpeed. The result is negative once the point is passed.
        // Example: Move.x -500, target -200 and speed 600 give 0.5 s.
        if (shooter == _ClayShooter.LEFT_SHOOTER) {
            float m = pixelX - Move.x;
            return m / patternObj.nSpeedX;
        }
        else if (shooter == _ClayShooter.RIGHT_SHOOTER) {
            float m = Move.x - pixelX;
            return m / patternObj.nSpeedX;
        }
        return 0;
	}

	// 현재 높이에서 time초 이후 높이, X는 고정이 아님
	public float GetHeight(float time) {
		// This is the same formula as calz, evaluated at playTime plus time.
		float passed = playTime + time;
        float h = m_nPowerY * passed + 0.5f * -m_nGravity * passed * passed;
        h += patternObj.pos.y;

        return h;
    }

    void OnDrawGizmos() {
		if (clayShooting == null) {
			// 게임시작 초기에는 계산불가
			return;
		}

		if (testShoot) {
			// 테스트중에는 스무비하지 않음...
			return;
		}
		
        // In the editor, draws a circle of the aim size: red or green when the left or right
        // crosshair is actively targeting the clay, paler when the clay is only assigned to it,
        // and white otherwise.
        float dist = clayShooting.fAimedSize;

		if (targetAimed == clayShooting.leftAimed) {
            if (clayShooting.leftAimed.target == this) {
                Gizmos.color = new Color(1, 0, 0);
            }
            else {
                Gizmos.color = new Color(1, 0.5f, 0.5f);
            }
		} else if (targetAimed == clayShooting.rightAimed) {
            if (clayShooting.rightAimed.target == this) {
                Gizmos.color = new Color(0, 1, 0);
            } else {
                Gizmos.color = new Color(0.5f, 0.5f, 1);
            }
		} else {
			Gizmos.color = Color.white;
		}
        Gizmos.DrawWireSphere(transform.localPosition, dist);
    }

	public void SetObjectInfo(_ObjectInfo info, _PatternObj _PatternObj) {
		objInfo = info;
		patternObj = _PatternObj;
        // The pattern is read by ShootInit, so this must be called before Shoot; it also resets hp
        // from the info.
        nHp = objInfo.hp;
	}
}
