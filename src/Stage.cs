using UnityEngine;

public delegate void StageEventHandler(Stage stage);

/// <summary>
/// Base for the stages a level runs. The stage's object is active only while the stage runs, so
/// its Update and coroutines run only then.
/// </summary>
public class Stage : MonoBehaviour
{
    // ////////////////////////////////////////////////////////////////////
    // PUBLIC

    public virtual void StartStage()
    {
        gameObject.SetActive(true);

        OnStageStarted();
    }

    public virtual void EndStage()
    {
        // A stage that has already ended does not end again: Level.EndLevel ends its current stage
        // once more when the stage's own end loads the next level.
        if (!gameObject.activeSelf)
        {
            return;
        }

        gameObject.SetActive(false);

        // Raised after deactivation, so a handler may start the stage again.
        OnStageEnded();
    }


    // ////////////////////////////////////////////////////////////////////
    // MONOBEHAVIOURS

    protected virtual void Update()
    {
    }


    // ////////////////////////////////////////////////////////////////////
    // EVENT RAISING

    public event StageEventHandler StageStarted;
    public event StageEventHandler StageEnded;

    private void OnStageStarted()
    {
        if (StageStarted != null) { StageStarted(this); }
    }

    private void OnStageEnded()
    {
        if (StageEnded != null) { StageEnded(this); }
    }
}
