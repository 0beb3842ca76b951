/*
 * Base for playable levels: StartLevel activates the object, resets the timer and raises
 * LevelStarted, and EndLevel ends the current stage, deactivates the object and raises LevelEnded.
 * Elapsed time only advances while the game is not paused and the object is active. When
 * LogAnalytics is on, start time, end time and elapsed time go to Analytics and are saved at the
 * end. Subclasses override StartLevel, EndLevel and Update but must call the base versions to keep
 * the timer and events working.
 */
using UnityEngine;

public delegate void LevelEventHandler(Level level);

public class Level : MonoBehaviour
{
    private float m_ElapsedTime = 0.0f;
    private Stage m_CurrentStage = null;
    private bool m_LogAnalytics = true;

    // ////////////////////////////////////////////////////////////////////
    // PROPERTIES

    public float ElapsedTime { get { return m_ElapsedTime; } }
    public bool Running { get { return gameObject.activeSelf; } }
    public bool LogAnalytics { get { return m_LogAnalytics; } set { m_LogAnalytics = value; } }


    // ////////////////////////////////////////////////////////////////////
    // MONOBEHAVIOURS

    protected virtual void Update()
    {
        // Paused frames add nothing to the elapsed time.
        if (Core.Instance.Paused)
        {
            return;
        }

        if (gameObject.activeSelf)
        {
            m_ElapsedTime += Time.deltaTime;
        }
    }


    // ////////////////////////////////////////////////////////////////////
    // PUBLIC

    public Stage CurrentStage { get { return m_CurrentStage; } set { m_CurrentStage = value; } }

    public virtual void StartLevel()
    {
        Debug.Log("Start Level:  " + name);

        gameObject.SetActive(true);
        m_ElapsedTime = 0.0f;

        if(m_LogAnalytics)
        {
            Analytics.Instance.LogMission("StartTime", System.DateTime.Now.ToString());
        }

        OnLevelStarted();
    }

    public virtual void EndLevel()
    {
        // Logged before the timer is reset below, so the recorded elapsed time is the real
        // duration of this run.
        if (m_LogAnalytics)
        {
            Analytics.Instance.LogMission("EndTime", System.DateTime.Now.ToString());
            Analytics.Instance.LogMission("ElapsedTime", m_ElapsedTime.ToString());
            Analytics.Instance.Save();
        }

        // The stage is ended before the level is deactivated, and the reference is cleared so a
        // later EndLevel does not end it twice.
        if (CurrentStage != null)
        {
            CurrentStage.EndStage();
        }

        CurrentStage = null;

        gameObject.SetActive(false);
        m_ElapsedTime = 0.0f;

        Debug.Log("End Level:  " + name);

        OnLevelEnded();
    }


    // ////////////////////////////////////////////////////////////////////
    // EVENT RAISING

    public event LevelEventHandler LevelStarted;
    public event LevelEventHandler LevelEnded;

    private void OnLevelStarted()
    {
        if (LevelStarted != null) { LevelStarted(this); }
    }

    private void OnLevelEnded()
    {
        if (LevelEnded != null) { LevelEnded(this); }
    }
}
