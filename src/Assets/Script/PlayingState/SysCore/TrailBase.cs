/*
 * Base class for trail effects; subclasses override per-frame Update and InitTrace setup.
 */
using UnityEngine;

public class TrailBase
{
    public GameObject trailObj;
    public bool destory;

    public virtual void Update(float time)
    {
    	
    }

    public virtual void InitTrace(TR_TRACE trace, Transform trans)
    {
    	
    }
}
