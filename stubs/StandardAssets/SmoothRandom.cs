// Replacement of the SmoothRandom helper of Unity's procedural examples, written from its use: a
// vector that wanders smoothly in -1..1 on each axis as time goes by.
using UnityEngine;

public static class SmoothRandom
{
    private static readonly Perlin _noise = new Perlin();

    public static Vector3 GetVector3(float speed)
    {
        float time = Time.time * 0.01f * speed;
        return new Vector3(Clamp(_noise.Noise(time)), Clamp(_noise.Noise(time + 31.4f)), Clamp(_noise.Noise(time + 67.7f)));
    }

    private static float Clamp(float value)
    {
        return Mathf.Clamp(value, -1f, 1f);
    }
}
