using System.Collections;
using UnityEngine;
using Xunit;

// The frame-loop rules of the engine stand-in that the game's scripts rely on, seen through game scripts.
public class EngineLoopTests
{
    class Waiter : MonoBehaviour
    {
        public bool resumed;

        IEnumerator Start()
        {
            yield return new WaitForSeconds(0.5f);
            resumed = true;
        }
    }

    [Fact]
    public void StartRunsBeforeTheFirstUpdate()
    {
        Host.Reset();
        JustRotate spinner = new GameObject("Spinner").AddComponent<JustRotate>();
        spinner.rotateRate = 60f;

        Host.Frames(30);

        Assert.Empty(Host.Errors);
        Assert.Equal(30f, spinner.transform.localEulerAngles.z, 1);
    }

    [Fact]
    public void CoroutineWaitsForSecondsOfGameTime()
    {
        Host.Reset();
        Waiter waiter = new GameObject("Waiter").AddComponent<Waiter>();

        Host.RunSeconds(0.4f);
        Assert.False(waiter.resumed);
        Host.RunSeconds(0.2f);
        Assert.True(waiter.resumed);
    }

    [Fact]
    public void DestroyedObjectEqualsNullOnlyAfterTheFrame()
    {
        Host.Reset();
        GameObject go = new GameObject("Doomed");
        JustRotate spinner = go.AddComponent<JustRotate>();

        Object.Destroy(go);
        Assert.True(go != null);
        Host.Frame();

        Assert.True(go == null);
        Assert.True(spinner == null);
        Assert.Null(GameObject.Find("Doomed"));
    }

    [Fact]
    public void SendMessageReachesPrivateMethods()
    {
        Host.Reset();
        GameObject go = new GameObject("Clock");
        go.AddComponent<TimeController>();
        TimeController.SetCurrentTime(new System.DateTime(2014, 5, 1, 6, 0, 0));

        go.SendMessage("TestValues");

        Assert.Contains(Host.Log, line => line.Contains("2014"));
    }

    [Fact]
    public void InstantiateClonesTheTreeAndRemapsReferencesInsideIt()
    {
        Host.Reset();
        GameObject prefab = Host.NewPrefab("Follower");
        GameObject target = new GameObject("Target");
        target.transform.parent = prefab.transform;
        target.transform.localPosition = new Vector3(0f, 2f, 0f);
        SmoothMatchTransform follower = prefab.AddComponent<SmoothMatchTransform>();
        follower.targetTransform = target.transform;
        follower.rotFactor = 3f;

        GameObject copy = (GameObject)Object.Instantiate(prefab, new Vector3(10f, 0f, 0f), Quaternion.identity);
        SmoothMatchTransform copied = copy.GetComponent<SmoothMatchTransform>();

        Assert.Equal("Follower(Clone)", copy.name);
        Assert.Equal(3f, copied.rotFactor);
        Assert.Same(copy.transform.Find("Target"), copied.targetTransform);
        Assert.Equal(new Vector3(10f, 2f, 0f), copied.targetTransform.position);
        Assert.Null(GameObject.Find("Follower"));
    }
}
