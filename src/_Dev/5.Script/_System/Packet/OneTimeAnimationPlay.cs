using UnityEngine;

// A one-time animation playing on the character: room input leaves the character alone until it ends.
public class OneTimeAnimationPlay : MonoBehaviour {
    void Update()
    {
        Animation anim = GetComponentInChildren<Animation>();
        if (anim == null || !anim.isPlaying)
            Destroy(this);
    }
}
