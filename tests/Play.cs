using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("InOrder", "Tests")]
[assembly: TestCaseOrderer("InOrder", "Tests")]

/// <summary>
/// The engine's and the game's static state (the kept AudioManager, the sign-in, the highest
/// posted score) lasts through the run: the classes run in name order, and each class's tests in
/// the order they are written. FlowTests runs first, as the first launch.
/// </summary>
public class InOrder : ITestCollectionOrderer, ITestCaseOrderer
{
    public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
    {
        return testCollections.OrderBy(c => c.DisplayName);
    }

    public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
    {
        return testCases.OrderBy(t => t.TestMethod.Method.ToRuntimeMethod().MetadataToken);
    }
}

/// <summary>
/// Plays the host's part as the example does: each test starts from a fresh data folder and empty
/// PlayerPrefs, loads the example's scenes and runs frames.
/// </summary>
public abstract class Play
{
    private readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        Host.Launch();
        Host.SceneBuilder = Scenes.Builder;
        Console.SetOut(output);
    }

    protected string Output
    {
        get { return output.ToString(); }
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Frame();
    }

    protected static void Press(bool cancel)
    {
        Host.Press(cancel);
        Host.Frame();
    }

    // A button or a script's call, then the frame in which its scene load takes effect.
    protected static void Click(Action click, string scene)
    {
        click();
        Host.Frame();
        Assert.Equal(scene, Host.SceneName);
    }

    protected static void Wait(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds / Time.fixedDeltaTime); frame++)
        {
            Host.Frame();
        }
    }

    protected static T Find<T>(string name, string child = null)
    {
        Transform found = GameObject.Find(name).transform;
        return (child == null ? found : found.FindChild(child)).GetComponent<T>();
    }
}
