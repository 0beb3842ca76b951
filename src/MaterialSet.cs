/*
 * Serializable pair of materials, Frame1 and Frame2.
 */
using UnityEngine;

[System.Serializable]
public class MaterialSet
{
    public Material Frame1;
    public Material Frame2;
}
