/*
 * Pooled object: Alloc activates it; Free deactivates it and returns it to the pool given to
 * SetPoolOwner, which must be set first.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour
{
    private Pool    m_Pool;

    public void SetPoolOwner(Pool pool)
    {
        m_Pool = pool;
    }

    // Actions
    public virtual void Alloc()
    {
        gameObject.SetActive(true);
    }

    public virtual void Free()
    {
        gameObject.SetActive(false);
        m_Pool.Free(this);
    }
}
