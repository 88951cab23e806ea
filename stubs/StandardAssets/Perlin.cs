// Replacement of the Perlin noise helper of Unity's procedural examples, written from its use:
// smooth gradient noise in -1..1.
using System;

public class Perlin
{
    /// <summary>
    /// Smooth noise of x: a gradient at each whole number, eased between them.
    /// </summary>
    public float Noise(float x)
    {
        int cell = (int)Math.Floor(x);
        float t = x - cell;
        float a = Gradient(cell) * t;
        float b = Gradient(cell + 1) * (t - 1f);
        float fade = t * t * t * (t * (t * 6f - 15f) + 10f);
        return (a + (b - a) * fade) * 2f;
    }

    private static float Gradient(int cell)
    {
        unchecked
        {
            int h = cell * 374761393;
            h = (h ^ (h >> 13)) * 1274126177;
            h ^= h >> 16;
            return (h & 0xFFFF) / 32767.5f - 1f;
        }
    }
}
