/*
 * Plays a one-shot explosion effect. Spawn places it at a transform and sets its target scale.
 * Each Update samples the curves at the normalized time to scale the object and set shader
 * parameters, and the object destroys itself once Duration has passed. Awake must run before Spawn
 * so that the prefab's own scale is captured.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    public AnimationCurve ScaleCurve;
    public AnimationCurve DisplacementCurve;
    public AnimationCurve ClipCurve;
    public AnimationCurve RampMinCurve;
    public AnimationCurve RampMaxCurve;
    public float Duration = 1f;

    private float m_ElapsedTime;
    private Vector3 m_Scale_Awake;
    private Vector3 m_Scale_At;

    private void Awake()
    {
        m_Scale_Awake = transform.localScale;
    }

    public void Spawn(Transform at)
    {
        transform.position = at.position;
        transform.localScale = at.localScale;

        m_Scale_At = at.localScale;
        // The target scale multiplies the spawn transform's scale by the prefab's own scale, per
        // axis: (2,2,2) times (0.5,1,1) gives (1,2,2).
        m_Scale_At.x *= m_Scale_Awake.x;
        m_Scale_At.y *= m_Scale_Awake.y;
        m_Scale_At.z *= m_Scale_Awake.z;

        m_ElapsedTime = 0f;
    }

    public void Update()
    {
        float t = Mathf.Clamp01(m_ElapsedTime / Duration);

        // Three channel weights offset by a third of a cycle each
        float red = Mathf.Sin(t * 2f * Mathf.PI) * 0.5f + 0.25f;
        float green = Mathf.Sin((t + 1f / 3f) * 2f * Mathf.PI) * 0.5f + 0.25f;
        float blue = Mathf.Sin((t + 2f / 3f) * 2f * Mathf.PI) * 0.5f + 0.25f;
        // Three sines a third of a cycle apart sum to zero, so the raw weights always add up to
        // 0.75 and normalize is always 4/3. At t = 0 the weights are 0.25, 0.683 and −0.183, which
        // scale to about 0.333, 0.911 and −0.244.
        float normalize = 1f / (red + green + blue);
        red *= normalize;
        green *= normalize;
        blue *= normalize;

        transform.localScale = m_Scale_At * ScaleCurve.Evaluate(t);

        Renderer explosionRenderer = GetComponent<Renderer>();
        explosionRenderer.material.SetVector("_ChannelFactor", new Vector4(red, green, blue, 0f));
        explosionRenderer.material.SetFloat("_Displacement", DisplacementCurve.Evaluate(t));
        explosionRenderer.material.SetFloat("_ClipRange", ClipCurve.Evaluate(t));
        // Only the first two components carry values; z and w are 0.
        explosionRenderer.material.SetVector("_Range", new Vector4(RampMinCurve.Evaluate(t), RampMaxCurve.Evaluate(t)));

        // Time advances after rendering, so the object is destroyed on the first frame where the
        // elapsed time reaches Duration.
        m_ElapsedTime += Time.deltaTime;
        if (m_ElapsedTime >= Duration)
        {
            Destroy(gameObject);
        }
    }
}
