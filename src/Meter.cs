/*
 * Base for components that show a value, given with an animation duration.
 */
using UnityEngine;

public abstract class Meter : MonoBehaviour
{
    public abstract void SetValue(float value, float animDuration);
}
