using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Orders colliders nearest first to the given transform.
/// </summary>
public class DistanceComparer : IComparer<Collider>
{
    private Transform target;

    public DistanceComparer(Transform target)
    {
        this.target = target;
    }

    public int Compare(Collider a, Collider b)
    {
        return Vector3.Distance(target.position, a.transform.position).CompareTo(Vector3.Distance(target.position, b.transform.position));
    }
}
