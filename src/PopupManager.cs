/*
 * Keeps one pool of popups built from a prefab under this transform in Awake, hands them out cast
 * to a requested subtype, and frees them all on Reset.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour
{
    public Popup    PopupPrefab;
    public int      StartingPoolSize = 1;
    
    private Pool    m_PopupPool = new Pool();

    protected void Awake()
    {
        m_PopupPool.Initialize(PopupPrefab, transform, StartingPoolSize);
    }

    public T SpawnPopup<T>() where T : Popup
    {
        T popup = m_PopupPool.Alloc() as T;
        // A spawned popup takes this manager's layer.
        popup.gameObject.layer = gameObject.layer;
        return popup;
    }

    public void Reset()
    {
        m_PopupPool.FreeAll();
    }
}
