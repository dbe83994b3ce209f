using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The string a guest holds in a hand while walking in: a line of small pieces from the string's
/// top down to its end, which sits in the hand. It breaks and falls once the guest links on.
/// </summary>
public class Sznurek : MonoBehaviour
{
    public float elemLength = 0.02f;
    public float breakTime = 1f;

    protected List<PackedSprite> elems = new List<PackedSprite>();
    protected Transform lastElemEnd;
    protected bool broken;

    public void initSznurek(int count, Transform hand, Person p)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject elem = new GameObject("elem");
            elem.transform.parent = transform;
            elem.transform.localPosition = Vector3.down * (elemLength * i);
            elems.Add(elem.AddComponent<PackedSprite>());
        }
        lastElemEnd = new GameObject("end").transform;
        lastElemEnd.parent = transform;
        lastElemEnd.localPosition = Vector3.down * (elemLength * count);
    }

    public Transform getLastElemEnd()
    {
        return lastElemEnd;
    }

    public void SetColor(Color cl)
    {
        foreach (PackedSprite elem in elems)
            elem.SetColor(cl);
    }

    public void breakSznurek()
    {
        broken = true;
        Destroy(gameObject, breakTime);
    }

    void Update()
    {
        if (broken)
            transform.position += Vector3.down * (3f * Time.deltaTime);
    }
}
