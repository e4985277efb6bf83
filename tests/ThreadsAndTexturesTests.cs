/*
 * Covers worker threads, the tiled noise texture and the webcam backdrop. WorkerOf reads a
 * script's private myThread by reflection, so a test can check that quitting ends each thread.
 * PngGrey inflates the PNG that TiledNoiseTester writes and returns its grey levels for a symmetry
 * check. Backdrop builds a main camera with a WebCamera-driven plane under it, and the camera
 * tests give Host fake devices before running frames.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The worker threads (ThreadedJobManager, ThreadTest), the tiled noise texture, the webcam backdrop.
public class ThreadsAndTexturesTests
{
    // The worker thread a script keeps in its private field myThread.
    static Thread WorkerOf(MonoBehaviour script)
    {
        // If the script's runtime type has no such field, GetField returns null and this call
        // throws.
        return (Thread)script.GetType().GetField("myThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(script);
    }

    [Fact]
    public void ThreadTestCountsOnItsWorkerUntilUpdateStopsItAndLogsBothCountsOnce()
    {
        Host.Reset();
        GameObject go = new GameObject("Thread test");
        go.SetActive(false);
        // Set while inactive, so the script has the 0.1 s value from its start.
        go.AddComponent<ThreadTest>().stopAfter = 0.1f;
        go.SetActive(true);

        // Up to 500 frames, each with a 2 ms sleep to give the worker time, ending as soon as a
        // line starting with "Main " is logged.
        for (int i = 0; i < 500 && !Host.Log.Exists(l => l.StartsWith("Main ")); i++)
        {
            Host.Frame();
            Thread.Sleep(2);
        }
        // Three more frames, so a second count line, if one were logged, would fail Single.
        Host.Frames(3);

        string[] counts = Host.Log.FindAll(l => l.StartsWith("Main ")).ToArray();
        Assert.Single(counts);
        Assert.StartsWith("Main 7, thread ", counts[0]);
        // After the fixed prefix comes the worker's count, which must be positive.
        Assert.True(long.Parse(counts[0].Substring("Main 7, thread ".Length)) > 0);
        // The worker's end message comes before the count line.
        Assert.True(Host.Log.IndexOf("Test thread ended. Dawg.") < Host.Log.IndexOf(counts[0]));
    }

    [Fact]
    public void WorkerThreadsEndWhenTheGameQuits()
    {
        Host.Reset();
        // Its ThreadedJobManager is found below by type and supplies the jobs worker.
        new GameObject("Jobs").AddComponent<TestJobBehaviour>();
        ThreadTest test = new GameObject("Thread test").AddComponent<ThreadTest>();
        Host.Frames(2);
        Thread jobs = WorkerOf(UnityEngine.Object.FindObjectOfType<ThreadedJobManager>());
        Thread counter = WorkerOf(test);
        Assert.True(jobs.IsAlive && counter.IsAlive);

        // Join waits up to 5000 ms and returns false if the thread is still running then.
        Host.Quit();

        Assert.True(jobs.Join(5000));
        Assert.True(counter.Join(5000));
    }

    [Fact]
    public void NoiseTesterShowsATiledNoiseTextureAndWritesItAsPng()
    {
        Host.Reset();
        string folder = Directory.GetCurrentDirectory();
        // The PNG lands in the working folder, so it is pointed at the persistent data path and
        // restored in finally, even when an assertion fails.
        Directory.SetCurrentDirectory(Application.persistentDataPath);
        try
        {
            GameObject quad = new GameObject("Noise quad");
            quad.SetActive(false);
            quad.AddComponent<MeshRenderer>().sharedMaterial = Host.NewMaterial("Noise");
            TiledNoiseTester tester = quad.AddComponent<TiledNoiseTester>();
            tester.size = 64;
            tester.frequency = 0.1;
            tester.boostPlus = 0.5f;
            tester.boostMult = 1.5f;
            quad.SetActive(true);

            Host.Frames(3);

            Material shown = quad.renderer.material;
            Assert.Equal(64, shown.mainTexture.width);
            // An offset of a quarter of the texture in each direction.
            Assert.Equal(new Vector2(0.25f, 0.25f), shown.mainTextureOffset);
            string[] files = Directory.GetFiles(".", "noise *.png");
            Assert.Single(files);
            byte[,] grey = PngGrey(File.ReadAllBytes(files[0]), 64);
            int lowest = 255, highest = 0;
            // Each pixel of the top-left 32 by 32 quarter must match its mirrors across both
            // middle lines; on 64 pixels x mirrors to 63 - x, so 0 pairs with 63 and 31 with 32.
            for (int x = 0; x < 32; x++)
            {
                for (int y = 0; y < 32; y++)
                {
                    Assert.Equal(grey[x, y], grey[63 - x, y]);
                    Assert.Equal(grey[x, y], grey[x, 63 - y]);
                    Assert.Equal(grey[x, y], grey[63 - x, 63 - y]);
                    lowest = Math.Min(lowest, grey[x, y]);
                    highest = Math.Max(highest, grey[x, y]);
                }
            }
            // A spread over 50 grey levels rules out a flat image, which would pass the symmetry
            // checks trivially.
            Assert.True(highest - lowest > 50);
        }
        finally
        {
            Directory.SetCurrentDirectory(folder);
        }
    }

    // The grey level of each pixel of a square RGBA PNG with unfiltered rows (x, y from the top left); r, g, b
    // and a must all be that level.
    static byte[,] PngGrey(byte[] png, int size)
    {
        MemoryStream packed = new MemoryStream();
        // Skips the 8-byte signature; each chunk is a 4-byte big-endian length, a 4-byte type, the
        // data and a 4-byte CRC, hence length + 12 to the next.
        for (int at = 8; at < png.Length; )
        {
            int length = (png[at] << 24) | (png[at + 1] << 16) | (png[at + 2] << 8) | png[at + 3];
            if (png[at + 4] == 'I' && png[at + 5] == 'D') packed.Write(png, at + 8, length);
            at += length + 12;
        }
        packed.Position = 0;
        MemoryStream raw = new MemoryStream();
        new ZLibStream(packed, CompressionMode.Decompress).CopyTo(raw);
        byte[] rows = raw.ToArray();
        byte[,] grey = new byte[size, size];
        for (int y = 0; y < size; y++)
        {
            for (int x = 0; x < size; x++)
            {
                // Each row is a filter byte plus 4 bytes per pixel: with 64 pixels a row is 257
                // bytes, so pixel (1, 2) starts at 2 * 257 + 1 + 4 = 519.
                int at = y * (size * 4 + 1) + 1 + x * 4;
                Assert.True(rows[at] == rows[at + 1] && rows[at] == rows[at + 2] && rows[at] == rows[at + 3]);
                grey[x, y] = rows[at];
            }
        }
        return grey;
    }

    // The main camera with the backdrop under it: a plane (10 units, lying in its XZ plane) turned to face it.
    // A new session sets back the camera state that all WebCameras share.
    static MeshRenderer Backdrop(out GameObject backdrop, bool newSession = true)
    {
        if (newSession)
        {
            // These statics are shared by all WebCameras, so without this a camera from an earlier
            // test would carry over.
            WebCamera.state = DeviceCameraState.Uninitialised;
            WebCamera.theCameraTexture = null;
            WebCamera.proportion = 1;
        }
        Host.SetScreen(1024, 768);
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        backdrop = new GameObject("Backdrop");
        backdrop.SetActive(false);
        backdrop.transform.parent = camera.transform;
        GameObject plane = new GameObject("Plane");
        plane.transform.parent = backdrop.transform;
        // Turning -90 degrees about x stands the plane's XZ face toward the camera.
        plane.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
        MeshRenderer renderer = plane.AddComponent<MeshRenderer>();
        renderer.sharedMaterial = Host.NewMaterial("Backdrop");
        WebCamera webCamera = backdrop.AddComponent<WebCamera>();
        webCamera.planeToDrawOn = renderer;
        // With no device the WebCamera destroys its object, as the last test checks.
        webCamera.autoDestroyIfNoCamera = true;
        backdrop.SetActive(true);
        return renderer;
    }

    [Fact]
    public void WebCameraShowsTheRearCameraOnAPlaneFillingTheScreenHeight()
    {
        Host.Reset();
        // The rear device is the one expected to be chosen below.
        Host.AddWebCamDevice("Front", true, 640, 480);
        Host.AddWebCamDevice("Rear", false, 1280, 720);
        GameObject backdrop;
        MeshRenderer plane = Backdrop(out backdrop);

        Host.Frames(2);

        Assert.Equal(DeviceCameraState.CameraStarted, WebCamera.state);
        Assert.Equal("Rear", WebCamera.theCameraTexture.deviceName);
        Assert.True(WebCamera.theCameraTexture.isPlaying);
        Assert.Same(WebCamera.theCameraTexture, plane.material.mainTexture);
        Assert.Equal(new Vector3(0f, 0f, 500f), plane.transform.localPosition);
        // Half the visible height at 500 units (60 degree view) over the plane's half size of 5, mirrored.
        float height = 500f * (float)Math.Tan(Math.PI / 6) / 5f;
        // 500 * tan 30 degrees / 5 is about 57.74 for the height; the width is that times 1280 /
        // 720, about 102.64, negated for the mirror.
        Assert.Equal(height, plane.transform.localScale.z, 3);
        Assert.Equal(-height * 1280f / 720f, plane.transform.localScale.x, 3);
    }

    [Fact]
    public void WhenFocusReturnsTheWebCameraReleasesItsOldFeedAndShowsTheNewOne()
    {
        Host.Reset();
        Host.AddWebCamDevice("Rear", false, 1280, 720);
        GameObject backdrop;
        MeshRenderer plane = Backdrop(out backdrop);
        Host.Frames(2);
        WebCamTexture first = WebCamera.theCameraTexture;

        // Regaining focus makes the WebCamera start a new feed.
        Host.Focus(true);
        Host.Frames(2);

        Assert.False(first.isPlaying);
        // A destroyed Unity object compares equal to null, so this shows the old texture was
        // destroyed, not just stopped.
        Assert.True(first == null);
        Assert.True(WebCamera.theCameraTexture.isPlaying);
        Assert.Same(WebCamera.theCameraTexture, plane.material.mainTexture);
    }

    [Fact]
    public void AWebCameraMadeAfterTheLastOneWasDestroyedStartsTheFeedAgain()
    {
        Host.Reset();
        Host.AddWebCamDevice("Rear", false, 1280, 720);
        GameObject backdrop;
        Backdrop(out backdrop);
        Host.Frames(2);
        // Destroys the camera, the backdrop's parent, and the WebCamera with it; the frame lets
        // the destruction take effect.
        UnityEngine.Object.Destroy(backdrop.transform.parent.gameObject);
        Host.Frame();

        // Keeps the shared state as the destroyed camera left it, so the new WebCamera has to
        // start the feed again from there.
        MeshRenderer plane = Backdrop(out backdrop, false);
        Host.Frames(2);

        Assert.True(WebCamera.theCameraTexture.isPlaying);
        Assert.Same(WebCamera.theCameraTexture, plane.material.mainTexture);
    }

    [Fact]
    public void WithoutACameraDeviceTheBackdropRemovesItself()
    {
        Host.Reset();
        GameObject backdrop;
        Backdrop(out backdrop);

        Host.Frames(2);

        Assert.Equal(DeviceCameraState.NoCameraFound, WebCamera.state);
        Assert.Null(WebCamera.theCameraTexture);
        // No device was added, so autoDestroyIfNoCamera has removed the backdrop; Unity's null
        // check sees it destroyed.
        Assert.True(backdrop == null);
        Assert.Empty(Host.Errors);
    }
}
