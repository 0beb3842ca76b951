using UnityEngine;
using System.Collections;

/// <summary>
/// The forced choice alien. Its Animator has one idle state per fitness level ("Idle0" to
/// "Idle5") and the states "Eat", "LevelUp" and "LevelDown".
/// </summary>
public class Alien : MonoBehaviour
{
    public float EatDuration = 1.0f;
    public float ReactDuration = 1.0f;

    private int m_PrevFitnessLevel;
    private int m_FitnessLevel;

    /// <summary>
    /// Shows the idle of the level, held to 0 to 5.
    /// </summary>
    public void SetIdle(int fitnessLevel)
    {
        m_PrevFitnessLevel = fitnessLevel;
        m_FitnessLevel = fitnessLevel;
        Play("Idle" + Mathf.Clamp(fitnessLevel, 0, 5));
    }

    /// <summary>
    /// Eats, then idles at the old level; Co_React then shows the change to the new one.
    /// </summary>
    public IEnumerator Co_Eat(int prevFitnessLevel, int fitnessLevel)
    {
        Play("Eat");
        yield return new WaitForSeconds(EatDuration);

        SetIdle(prevFitnessLevel);
        m_FitnessLevel = fitnessLevel;
    }

    /// <summary>
    /// Reacts to the level change of the last Co_Eat, then idles at the new level.
    /// </summary>
    public IEnumerator Co_React()
    {
        Play(m_FitnessLevel > m_PrevFitnessLevel ? "LevelUp" : "LevelDown");
        yield return new WaitForSeconds(ReactDuration);

        SetIdle(m_FitnessLevel);
    }

    private void Play(string state)
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.Play(state);
        }
    }
}
