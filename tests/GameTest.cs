using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a reset engine with the example's scenes and prefabs, and reads what was printed.</summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(output);
        Host.Reset();
        Scenes.Register();
        ChooseLevelScene.LevelNumGlobal = 0; // as at launch: LevelButton counts from it
    }

    public void Dispose() { Console.SetOut(console); }

    protected string Output { get { return output.ToString(); } }

    /// <summary>Commands as the example reads them.</summary>
    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Program.Command(command);
    }

    /// <summary>The start scene over a kept save with this progress.</summary>
    protected static void Start(int save = 1)
    {
        PlayerPrefs.SetInt("checkSave", 4);
        PlayerPrefs.SetInt("gameSave", save);
        SceneManager.LoadScene("StarScene");
        Host.Frame();
    }

    /// <summary>Into a level from the level select; progress past a tutorial level skips its tutorial.</summary>
    protected static void Play(int level, int save)
    {
        Start(save);
        Do("Main SceneChange ChooseLevel", "LevelSelect LevelChange " + level, "wait 0.1");
    }

    protected static void Fire(int seconds = 3) { Do("Player_xy(Clone) OnMouseDown", "wait " + seconds); }

    protected static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }

    protected static GameObject OnCanvas(string path)
    {
        Transform found = GameObject.Find("Canvas").transform;
        foreach (string name in path.Split('/')) found = found == null ? null : found.FindChild(name);
        return found == null ? null : found.gameObject;
    }
}
