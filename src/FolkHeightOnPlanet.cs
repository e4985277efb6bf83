/*
 * A Condition that checks how the ground rises or falls just ahead of a folk. It samples the
 * nearest planet's height at the folk's position and at a point shifted along the folk's last
 * planet tangent. It then compares the second height minus the first against distanceToCompare
 * using evalType. Create builds a configured instance on a new GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class FolkHeightOnPlanet : Condition
{
    public float offsetAlongTangent;

    /// <summary>
    /// Each call creates a new GameObject named "FolkHeightOnPlanet" that carries the condition;
    /// nothing here destroys it.
    /// </summary>
    static public FolkHeightOnPlanet Create(float inTangentOffset, string inRoleOfFolk, IntEvalType evalType, float distToCheck)
    {
        FolkHeightOnPlanet ret = new GameObject("FolkHeightOnPlanet").AddComponent<FolkHeightOnPlanet>();
        ret.offsetAlongTangent = inTangentOffset;
        ret.roleOfFolk = inRoleOfFolk;
        ret.evalType = evalType;
        ret.distanceToCompare = distToCheck;
        return ret;
    }

    public string roleOfFolk = "me";

    public IntEvalType evalType = IntEvalType.GreaterThan;

    public float distanceToCompare = 1.0f; // A good default

    protected override bool InternalEvaluate(Dictionary<string, Entity> actors)
    {

        // The dictionary indexer throws KeyNotFoundException if roleOfFolk is not an actor key, so
        // that case never reaches the null check below.
        Folk candidate = actors[this.roleOfFolk].FindComponentInControlRoot<Folk>();

        if (candidate == null)
        {
            Debug.LogWarning("Cannot check height relative to Folk. No folk found.");
            return false;
        }

        // The default on the planet we are acting on, for now!
        PlanetInstance surfaceToSample = PlanetInstance.FindNearestPlanetInstance(candidate.MyTransform.position);

        // Example: tangent (1,0,0), offset 2 and position (5,0,0) give a projected point of
        // (7,0,0); a negative offset samples behind the folk instead.
        Vector3 projected = candidate.LastPlanetTangent * this.offsetAlongTangent + candidate.MyTransform.position;

        float heightAtNormal = surfaceToSample.SampleHeightWorld(candidate.MyTransform.position);
        float heightWhereProjected = surfaceToSample.SampleHeightWorld(projected);

        // Positive means the ground is higher at the projected point than under the folk; with the
        // GreaterThan default and 1.0, the check passes only for a rise of more than one unit.
        float heightDifference = heightWhereProjected - heightAtNormal;

        Debug.Log("Tangent: " + candidate.LastPlanetTangent + "; offset: " + (candidate.LastPlanetTangent * this.offsetAlongTangent) + "; my pos: "
            + candidate.MyTransform.position + "; projected: " + projected);

        Debug.Log("My height: " + heightAtNormal + "; projected height: " + heightWhereProjected);

        switch (evalType)
        {
            case IntEvalType.Equal:

                return heightDifference == distanceToCompare;

            case IntEvalType.GreaterThan:

                return heightDifference > distanceToCompare;

            case IntEvalType.LessThan:

                return heightDifference < distanceToCompare;

            case IntEvalType.GreaterThanOrEqual:

                return heightDifference >= distanceToCompare;

            case IntEvalType.LessThanOrEqual:

                return heightDifference <= distanceToCompare;
        }

        // Reached only for an evalType with no case above, which always fails the condition.
        return false;
    }
}
