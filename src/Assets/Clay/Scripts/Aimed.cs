/*
 * Moves a crosshair up and down so it meets a flying clay at the height where the clay will cross
 * the crosshair's x position. SetTarget asks the clay for its reach time and height at that x,
 * then spreads the vertical distance evenly over the fixed steps left before arrival. FixedUpdate
 * applies that per-step speed and snaps onto the goal once it is overshot. Update cancels the
 * slide once the clay is past the crosshair or the crosshair is below -400. With no target, the
 * crosshair drifts back toward y = -200.
 */
using UnityEngine;

public class Aimed : MonoBehaviour {
    public _ClayShooter shooter;

	Vector3 moveSpeed = Vector3.zero;
	Vector3 movePosition = Vector3.zero;

	Transform tf;
	bool bMove = false;
	public Clay target = null;

	Vector3 aimedscale = Vector3.one;
	Vector3 aimedFire = new Vector3(1.3f, 1.3f, 1.0f);
	Color aimedColor = Color.white;
	public tk2dSprite sprite;

	void Start() {
		tf = transform;
		movePosition = tf.localPosition;
	}

	void FixedUpdate() {
		if (target != null) {
			if (bMove) {
				// 목표점 근처가면 이동 정지
				tf.localPosition += moveSpeed;
				// The overshoot test follows the direction of travel, and crossing movePosition.y
				// snaps exactly onto it, so the leftover from the per-step division never leaves
				// the crosshair short or past the goal.
				if (moveSpeed.y > 0) {
					if (tf.localPosition.y > movePosition.y) {
						tf.localPosition = movePosition;
						bMove = false;
					}
				} else {
					if (tf.localPosition.y < movePosition.y) {
						tf.localPosition = movePosition;
						bMove = false;
					}
				}
			}
		} else {
			// Example: at y = -150 the raw step is -50, which is clamped to -3, so the crosshair
			// eases down 3 units per step and lands exactly on -200 once within range.
			if (tf.localPosition.y > -200) {
				moveSpeed.y = -200 - tf.localPosition.y;
				if (moveSpeed.y < -3.0f) {
					moveSpeed.y = -3.0f;
				}
				tf.localPosition += moveSpeed;
            }
            else if (tf.localPosition.y < -200)
            {
                moveSpeed.y = -200 - tf.localPosition.y;
                if (moveSpeed.y > 3.0f)
                {
                    moveSpeed.y = 3.0f;
                }
				tf.localPosition += moveSpeed;
            }
        }
	}

    void Update()
    {
		if (target != null)
		{
			// refresh
			if (shooter == _ClayShooter.LEFT_SHOOTER && target.shooter == _ClayShooter.LEFT_SHOOTER) {
				// The left shooter's clays fly toward +x, so a clay more than 100 world units to
				// the right has already gone past and the slide stops.
				if (tf.position.x + 100 < target.tf.position.x) {
					bMove = false;
				}
			}
			if (shooter == _ClayShooter.RIGHT_SHOOTER && target.shooter == _ClayShooter.RIGHT_SHOOTER) {
				if (tf.position.x - 100 > target.tf.position.x) {
					bMove = false;
				}
			}

			if (tf.position.y < -400) {
				bMove = false;
			}
		}
    }

    public float GetCrossPointY(Clay _target) {
        // This is the clay's predicted height when it reaches this crosshair's world x.
        float time = _target.GetReachTime(tf.position.x);
        return _target.GetHeight(time);
    }

    public void SetTarget(Clay _target) {
		// Assigning the same clay again returns early, so a slide already under way is not
		// restarted.
		if (target == _target) {
			return;
		}
		target = _target;

		float time = target.GetReachTime(tf.position.x);
		// 0.02 s is treated as one FixedUpdate step. Example: time 0.5 gives 25 steps, so climbing
		// from 0 to 100 moves 4 units per step. At one step or less, the crosshair stays at its
		// current height.
		if (time > 0.02f) {
			bMove = true;
			movePosition.y = target.GetHeight(time);
			int step = (int)(time / 0.02f);
			if (step < 0) {
				step = 1;
			}
			moveSpeed.y = (movePosition.y - tf.localPosition.y) / step;
		} else {
			bMove = false;
			movePosition.y = tf.localPosition.y;
			transform.localPosition = movePosition;
		}
	}


	public void FireEffect() {
		// Pulses to the larger aimedFire scale in 0.1 s and flashes yellow. OnScaleFinished then
		// restores the colour and shrinks back over 0.2 s.
		TweenScale tween = TweenScale.Begin(gameObject, 0.1f, aimedFire);
		tween.method = UITweener.Method.EaseIn;
		EventDelegate.Set(tween.onFinished, OnScaleFinished);
		sprite.color = Color.yellow;
	}

	void OnScaleFinished() {
		sprite.color = aimedColor;

		TweenScale tween = TweenScale.Begin(gameObject, 0.2f, aimedscale);
		// Clearing onFinished keeps OnScaleFinished from running again when the return tween ends.
		tween.onFinished.Clear();
		tween.method = UITweener.Method.EaseIn;
	}

	public void SetAimedScale(float fScale) {
		// aimedFire stays 1.3 times the resting scale, so the fire pulse keeps its proportion
		// after a resize.
		aimedscale.Set(fScale, fScale, 1.0f);
		aimedFire.Set(fScale * 1.3f, fScale * 1.3f, 1.0f);
		TweenScale tween = TweenScale.Begin(gameObject, 0.2f, aimedscale);
		tween.onFinished.Clear();
		tween.method = UITweener.Method.EaseIn;
	}

	public void SetColor(Color _color) {
		// The colour is remembered so that OnScaleFinished restores it after the yellow flash.
		aimedColor = _color;
		sprite.color = _color;
	}
}
