/*
 * Shared random helpers for generation, all backed by one lazily created System.Random.
 */
using System;
using UnityEngine;

public class GenerationHelper
{
    protected static System.Random random;

    /// <summary>
    /// Picks index i with probability weights[i]/total by walking cumulative sums: weights [1,3]
    /// and a draw of 0.5 give target 2, which passes index 0 (sum 1) and stops at index 1 (sum 4).
    /// Returns false with choice -1 when the weights sum to zero, including for an empty array.
    /// </summary>
    public static bool WeightedChoice(float[] weights, out int choice)
    {
        if (random == null)
            random = new System.Random();

        float f = (float)random.NextDouble();
		float total = 0.0f;
		foreach (var weight in weights)
			total += weight;
		if (total == 0.0f)
		{
            choice = -1;
			return false;
		}

        float target = total * f;

        float accumulator = 0.0f;
        for (int i = 0; i < weights.Length; i++)
        {
            accumulator += weights[i];
            if (target < accumulator)
            {
                choice = i;
                return true;
            }
        }

        choice = -1;
        return false;
    }

    /// <summary>
    /// Moves from the start by a distance uniform in [min, max) in a random direction, with offsets
    /// truncated toward zero: distance 5 along (0.6, 0.8) from (10,10) gives (13,14).
    /// </summary>
    public static void RandomCellFrom(int startX, int startY, float minDistance, float maxDistance, out int newX, out int newY)
    {
        if (random == null)
            random = new System.Random();

        float randomDistance = (float)random.NextDouble();
        randomDistance = (randomDistance * (maxDistance - minDistance)) + minDistance;
        Vector2 pos = new Vector2((float)random.NextDouble() - 0.5f, (float)random.NextDouble() - 0.5f);
        pos.Normalize();

        // Normalize yields a zero vector for a near-zero input, so this falls back to pointing
        // right.
        if (pos.magnitude == 0)
        {
            pos = Vector2.right;
        }

        pos *= randomDistance;
        newX = (int)pos.x + startX;
        newY = (int)pos.y + startY;
    }
}
