using System;
using System.IO;
using UnityEngine;

// Each test starts the Host at Scene_Main from a fresh save folder; tests run one at a time (xunit.runner.json).
public abstract class HostTest : IDisposable
{
    /// <summary>
    /// xunit makes a new instance for each test, so every test starts with its own empty save
    /// folder.
    /// </summary>
    protected readonly string _SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected HostTest()
    {
        HostShell.Start(_SaveFolder);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            HostShell.Execute(command);
        }
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        // The recursive delete removes every file the test wrote.
        Directory.Delete(_SaveFolder, true);
    }
}
