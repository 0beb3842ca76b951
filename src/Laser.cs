/*
 * Spawn places the shot and restarts its timer; it then moves along local X at Speed units per
 * second and deactivates itself after Duration seconds.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{
    private float m_ElapsedTime = 0.0f;

    public float Duration = 1.0f;
    public float Speed = 10.0f;

    public void Spawn(Transform at)
    {
        transform.localPosition = at.localPosition;
        m_ElapsedTime = 0.0f;
    }

	public void Update ()
	{
        transform.localPosition += (new Vector3(Speed, 0.0f, 0.0f)) * Time.deltaTime;

        m_ElapsedTime += Time.deltaTime;
        if(m_ElapsedTime >= Duration)
        {
            gameObject.SetActive(false);
        }
	}
}
