/*
 * Holds a name-keyed dictionary of ObjectRef entries behind a static Instance, which points at the
 * most recently constructed ObjectPool and stays null until one is created.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolCreateOrRetrieveResult
{
    public bool bCreate;
    public Object objRef;
}

public class ObjectRef
{
    public Object obj;
    public float lastAccessTime;
    public bool dontUnload;
}


public class ObjectPool
{

	Dictionary<string, ObjectRef> dicObjectPool = new Dictionary<string, ObjectRef>();

    static ObjectPool _objectPool;

    public static ObjectPool Instance
    {
        get
        {
            return _objectPool;
        }
    }

    public ObjectPool()
    {
        _objectPool = this;
    }

    ~ObjectPool()
    {
    }

    public void Update()
    {

    }
}
