/*
 * Base component for a minigame that keeps the active Level and a pause flag. PauseStateChanged is
 * raised only when the flag really changes. StartLevel always ends any current level before
 * starting the new one, so at most one level is held at a time. Running mirrors whether the
 * GameObject is active in the hierarchy.
 */
using UnityEngine;

public class Minigame : MonoBehaviour
{
    [field: HideInInspector]
    public event MinigameEventHandler PauseStateChanged;
    public event MinigameEventHandler MinigameStarted;
    public event MinigameEventHandler MinigameEnded;

    private Level m_CurrentLevel;
    private bool m_Paused;

    public bool Running
    {
        get
        {
            return this.gameObject.activeInHierarchy;
        }
    }

    public bool Paused
    {
        get
        {
            return m_Paused;
        }
        set
        {
            // Returning on an equal value keeps redundant sets silent, e.g. setting true twice
            // raises PauseStateChanged once.
            if (value == m_Paused)
            {
                return;
            }

            m_Paused = value;

            if (PauseStateChanged != null)
            {
                PauseStateChanged(this);
            }
        }
    }

    public Level CurrentLevel
    {
        get
        {
            return m_CurrentLevel;
        }
    }

    public virtual void Init()
    {
    }

    public virtual void Uninit()
    { 
    }

    public virtual void StartLevel(Level level)
    {
        // Ending first gives the previous level its EndLevel call before the field is overwritten.
        EndLevel();
        m_CurrentLevel = level;
        m_CurrentLevel.StartLevel();
    }

    public virtual void EndLevel()
    {
        // With no current level this is a no-op, so it can run repeatedly or before any level has
        // started.
        if (m_CurrentLevel == null)
        {
            return;
        }

        m_CurrentLevel.EndLevel();
        m_CurrentLevel = null;

    }

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    void OnMinigameStarted()
    {
        if (MinigameStarted != null)
        {
            MinigameStarted(this);
        }
    }

    void OnMinigameEnded()
    {
        if (MinigameEnded != null)
        {
            MinigameEnded(this);
        }
    }
}
