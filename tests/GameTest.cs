using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots a scene through the example's builders and drives it with its typed commands.</summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        Advertisement.Ready = true;
        Advertisement.Result = ShowResult.Finished;
        IAPButton.PaidByTest = false;
        AndroidJavaObject.Calls.Clear();
    }

    protected string Output => output.ToString();

    protected int Count(string text) => Output.Split(text).Length - 1;

    /// <summary>Starts the game and lets the splash animation end in the menu.</summary>
    protected void ToMenu()
    {
        Program.Boot("MiverioS");
        Run("wait 3.1");
    }

    protected void Run(params string[] lines)
    {
        foreach (var line in lines) Program.Run(line);
    }

    /// <summary>The picture kinds of the row shown, in order.</summary>
    protected static int[] Pictures()
    {
        var pictures = Find("contGambar").transform;
        return Enumerable.Range(0, pictures.childCount).Select(pictures.GetChild)
            .Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<SoalS>().gambarKe).ToArray();
    }

    /// <summary>Taps the row's pictures in order and lets the bus move.</summary>
    protected void ClearRow()
    {
        foreach (var k in Pictures()) Run("press jawab" + k);
        Run("wait 0.3");
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static T Find<T>(string name) => Engine.Objects.Where(o => o.name == name && o.activeInHierarchy)
        .Select(o => o.GetComponent<T>()).First(c => c != null);

    protected static bool Shown(string name) => Find(name) != null;

    /// <summary>The text of the result canvas's Nth child: 0 the score, 1 the best.</summary>
    protected static string ResultText(int child) => Find("canvasResult").transform.GetChild(child).GetComponent<Text>().text;

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.Empty(Engine.Errors);
    }
}
