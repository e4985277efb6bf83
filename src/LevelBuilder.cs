/*
 * Drives a MapBuilder on a timer and hands each ready chamber to a Level, in order. Every
 * stepTimeInterval seconds it runs stepsPerUpdate iterations. Each iteration calls MapBuilder.Step
 * and then passes at most one chamber, with its map, path, world location and gateway. A null
 * gateway marks the last chamber and ends the data stream.
 */
using UnityEngine;

public class LevelBuilder : MonoBehaviour
{
    MapBuilder          mapBuilder;
    float               stepTimer;
    public RandomWalkSettings worldSettings;
    public RandomWalkSettings chamberSettings;

    public float        stepTimeInterval = 1f;

	public float        cellSizeForGizmos = 1f;
    public int          stepsPerUpdate = 1;

    public Level        level;
    int                 nextChamberToSendToLevel = 0;

    void Start()
    {
        // A positive timer is what keeps Update stepping; once a step does not reset it, it stays
        // at or below zero and Update does nothing more.
        stepTimer = stepTimeInterval;
        mapBuilder = new MapBuilder(worldSettings, chamberSettings);
    }

    void Update()
    {
        // step every n seconds
        if (stepTimer > 0)
        {
            stepTimer -= Time.deltaTime;
            if (stepTimer <= 0)
            {
                for (int doStepFor = 0; doStepFor < stepsPerUpdate; doStepFor++)
                {
                    // The timer also runs on while ready chambers are left to send after this step.
                    if (mapBuilder.Step() || mapBuilder.GetChambersReady() > nextChamberToSendToLevel + 1)
                        stepTimer = stepTimeInterval;
                    else
                        print("Done building map.");

                    int numChambersReady = mapBuilder.GetChambersReady();
                    // Only one chamber is sent per iteration, so a backlog drains over several
                    // timer ticks.
                    if (numChambersReady > nextChamberToSendToLevel)
                    {
                        var cellMap = mapBuilder.GetChamberCellMap(nextChamberToSendToLevel);
                        var path = mapBuilder.GetChamberPath(nextChamberToSendToLevel);
                        var world = mapBuilder.GetChamberWorldLoc(nextChamberToSendToLevel);

                        level.AddNewChamber(cellMap, path, world);

                        var gate = mapBuilder.GetGateway(nextChamberToSendToLevel);
                        // The gateway is fetched with the chamber's own index, and Level treats it
                        // as joining this chamber to the next one.
                        if (gate != null)
                        {
                            level.AddNewGate(gate);
                        }
                        else
                        {
                            Debug.Log("Done passing map data to level.");
                            level.FinishReceivingMapData();
                        }

                        nextChamberToSendToLevel++;
                    }
                }
            }
        }
    }

    void OnDrawGizmos()
    {
        if (mapBuilder != null)
        {
            mapBuilder.DrawGizmos(cellSizeForGizmos);
        }
    }
}
