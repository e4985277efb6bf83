using UnityEngine;

/// <summary>
/// Once begun, spawns the monster at each point of its pattern in turn, one every interval, and disables
/// itself after the last. It sits disabled in the scene until a beat begins it.
/// </summary>
public class MonsterPatternSpawner : MonoBehaviour
{
    public GameObject monsterPrefab;
    public Transform[] patternPoints;
    public float interval = 1.0f;

    private int _nextPoint;
    private float _timeToNext;

    public void Begin()
    {
        _nextPoint = 0;
        _timeToNext = 0.0f;
        enabled = true;
    }

    void Update()
    {
        _timeToNext -= Time.deltaTime;
        if(_timeToNext > 0.0f) {
            return;
        }

        Instantiate(monsterPrefab, patternPoints[_nextPoint].position, patternPoints[_nextPoint].rotation);
        _nextPoint++;
        _timeToNext += interval;

        if(_nextPoint >= patternPoints.Length) {
            enabled = false;
        }
    }
}
