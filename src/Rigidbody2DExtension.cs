/*
 * Extension methods that push a 2D body away from a point, with force fading linearly to zero at
 * the radius.
 */
using UnityEngine;

public static class Rigidbody2DExtension
{
    public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius, ForceMode2D forceMode)
    {
        Vector3 dir = (body.transform.position - explosionPosition);
        // Example: distance 2 and radius 4 give wearoff 0.5; beyond the radius it turns negative,
        // reversing the force.
        float wearoff = 1 - (dir.magnitude / explosionRadius);
        body.AddForce((dir.normalized * explosionForce * wearoff), forceMode);
    }

    public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius, float upliftModifier, ForceMode2D forceMode)
    {
        Vector3 dir = (body.transform.position - explosionPosition);
        float wearoff = 1 - (dir.magnitude / explosionRadius);
        Vector3 baseForce = dir.normalized * explosionForce * wearoff;
        body.AddForce(baseForce, forceMode);

        // Uplift fades with upliftModifier rather than distance and is added as a second,
        // straight-up force.
        float upliftWearoff = 1 - upliftModifier / explosionRadius;
        Vector3 upliftForce = Vector2.up * explosionForce * upliftWearoff;
        body.AddForce(upliftForce, forceMode);
    }
}
