using System;
using System.IO;
using LF.Native;
using LF.Unity;
using UnityEngine;
using Xunit;
using ZALRIZA;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh game the way the host does: engine, PlayerPrefs and the game's
/// singletons cleared, Random seeded, the scene built and its first frames run.
/// </summary>
public abstract class GameTest
{
    protected Scene S;

    protected GameTest()
    {
        Restart(1);
    }

    // Clears everything but PlayerPrefs when keepPrefs, as a relaunch of the app.
    protected void Restart(int seed, bool keepPrefs = false)
    {
        Engine.Reset();
        if (!keepPrefs) PlayerPrefs.DeleteAll();
        foreach (var type in typeof(GameManager).Assembly.GetTypes())
        {
            if (type.BaseType is { IsGenericType: true } b && b.GetGenericTypeDefinition() == typeof(Singleton<>))
            {
                b.GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            }
        }
        EventTracker.Tracked.Clear();
        BillingStandIn.Pays = false;
        Debug.Output = TextWriter.Null;
        UnityEngine.Random.InitState(seed);
        S = Scene.Build();
        Scene.Run(0.1f);
    }

    protected static DataManager Data => DataManager.Instance;
    protected static EquipmentDataManager Equip => EquipmentDataManager.Instance;

    // Starts a level from the start screen and runs until the first enemy has spawned.
    protected void StartLevel()
    {
        S.StartView.StartGame();
        Scene.Run(1f);
    }

    // A throw that clears the dead zone, then its contact with enemy N's part.
    protected void ThrowAndHit(int enemy, string part)
    {
        Scene.Drag(new Vector3(500, 500), new Vector3(300, 400));
        S.Hit(enemy, part);
        Scene.Run(0.4f);
    }
}
