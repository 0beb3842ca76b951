/*
 * Object pool that keeps PoolObject instances in an inactive list and an active list. Initialize
 * creates the starting set. Alloc moves the first inactive object to the active list and creates a
 * new one when none are left. Free moves an active object back to the inactive list. Every
 * instance shares one parent and gets this pool as its owner.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pool
{
    PoolObject m_PoolObjectPrefab;
    Transform m_Parent;
    List<PoolObject> m_Inactive = new List<PoolObject>();
    List<PoolObject> m_Active = new List<PoolObject>();
    
    public void Initialize(PoolObject poolObjectPrefab, Transform parent, int startingPoolSize)
    {
        m_PoolObjectPrefab = poolObjectPrefab;
        m_Parent = parent;

        for( int i = 0; i < startingPoolSize; ++i )
        {
            // Each new object is freed at once, so it starts in the inactive state.
            PoolObject poolObject = GameObject.Instantiate(m_PoolObjectPrefab) as PoolObject;
            poolObject.transform.SetParent(parent);
            poolObject.SetPoolOwner(this);
            poolObject.Free();
            m_Inactive.Add(poolObject);
        }
    }

    public PoolObject Alloc()
    {
        // Create a new PoolObject if none are in the pool
        if( m_Inactive.Count == 0 )
        {
            // With zero inactive objects the pool grows by one, so Alloc always returns an object.
            PoolObject poolObject = GameObject.Instantiate(m_PoolObjectPrefab) as PoolObject;
            poolObject.transform.SetParent(m_Parent);
            poolObject.SetPoolOwner(this);
            poolObject.Free();
            m_Inactive.Add(poolObject);
        }

        // Get the first PoolObject from the pool and active it
        PoolObject newObj = m_Inactive[0];
        m_Inactive.RemoveAt(0);
        m_Active.Add(newObj);

        newObj.Alloc();
        return newObj;
    }

    public void Free(PoolObject poolObject)
    {
        int index = m_Active.IndexOf(poolObject);

        // Invalid object, must be a fatal error
        if (index == -1)
            return;

        // Inactivate the gameobject
        m_Active.RemoveAt(index);
        m_Inactive.Add(poolObject);

        poolObject.Free();
    }

    public void FreeAll()
    {
        // An array copy is iterated, so the loop stays valid if freeing an object removes it from
        // m_Active.
        foreach (var poolObject in m_Active.ToArray())
            poolObject.Free();
    }

}
