using UnityEngine;

/// <summary>
/// The homing projectile ShootImprovedTracer launches: a Tracer that carries the damage it deals.
/// </summary>
public class Improved_Tracer : Tracer
{
    public int Damage;
    public static int Capasity;
}
