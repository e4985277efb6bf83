/*
 * An expanding ring of life radiation on a world. A Start method sets the cell, the centre point
 * and a clamped maximum radius. Each Update then grows the radius by 150 per second until it
 * reaches the maximum, passing the world the band from radius to radius + 1.
 */
using UnityEngine;

public class LifeRadiationWave
{
	private WorldInstance wi;
	private int cellInd;
	private Vector3 point;
	private float radius;
	private float waveMaxRadius;

	private const float WAVE_GROWTH_SPEED = 150;

	private const float WAVE_IMPACT_FORCE_SCALE = 0.5f;
	private const float WAVE_IMPACT_MIN = 10;
	private const float WAVE_IMPACT_MAX = 16;

	private const float WAVE_JUMP_VEL_SCALE = 1.8f;
	private const float WAVE_JUMP_MIN = 8;
	private const float WAVE_JUMP_MAX = 22;

	public void StartWaveImpactForce (WorldInstance wi, int cellInd, Vector3 point, float impactForce)
	{
		this.wi = wi;
		this.cellInd = cellInd;
		this.point = point;
		// An impact force of 24 gives 12, and a force of 40 clamps to 16.
		waveMaxRadius = Mathf.Clamp (WAVE_IMPACT_FORCE_SCALE * impactForce, WAVE_IMPACT_MIN, WAVE_IMPACT_MAX);
		radius = 0;
	}

	public void StartWaveJumpVel (WorldInstance wi, int cellInd, Vector3 point, float jumpVel)
	{
		this.wi = wi;
		this.cellInd = cellInd;
		this.point = point;
		// A jump velocity of 5 gives 9, and 20 clamps to 22.
		waveMaxRadius = Mathf.Clamp (WAVE_JUMP_VEL_SCALE * jumpVel, WAVE_JUMP_MIN, WAVE_JUMP_MAX);
		radius = 0;
	}

	public void Update (float timePassed)
	{
		// Before any Start call wi is null, so Update does nothing.
		if (radius < waveMaxRadius && wi != null) {
			radius = Mathf.Min (radius + timePassed * WAVE_GROWTH_SPEED, waveMaxRadius);
			wi.ReceiveLifeRadiation (cellInd, point, radius, radius + 1);
		}
	}
}
