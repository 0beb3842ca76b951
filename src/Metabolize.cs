/*
 * Holds inspector-set stage data: exercises, music, animation timings and a repetition count.
 */
using UnityEngine;
using UnityEngine.UI;

public class Metabolize : Stage
{
    public Exercise[] Exercises;
    public AudioClip Music;

    public float FoodEatAnimationTime = 1f;
    public float OuttroAnimationSpeed = 1f;
    public int ExerciseReps = 2;
}
