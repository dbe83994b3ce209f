/*
 * Unity component that only holds an end transform and a renderer array.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class GroundObject : MonoBehaviour
{
    public Transform end;
    public Renderer[] currentRenderers;
}
