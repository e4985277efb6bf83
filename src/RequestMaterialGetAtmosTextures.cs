using UnityEngine;

/// <summary>
/// First step in getting a custom shader to use our noise textures,
/// then uses the material's 'properties'.
/// 
/// Attach to a WedgeObject's material, and make sure the shader uses the
/// NoiseOne and NoiseTwo property variable names shown in VegeMeterDNA for
/// reference.
/// </summary>

public class RequestMaterialGetAtmosTextures : MonoBehaviour {
	public Material theMaterial;
	
	void Start ()
	{
		// The list is static, so registering works whether or not AtmopshereSetup has started yet.
		AtmopshereSetup.AddMaterialRequestForNoiseTextures(theMaterial);
	}
}
