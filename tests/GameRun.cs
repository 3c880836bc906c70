// Runs the game through the example's host in this process, as a fresh program each time: the
// static state of the game and of the stand-ins goes back to how the program starts, the data
// folder is new, and what the game prints is kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun
{
    public string DataPath { get; }
    readonly StringWriter output = new StringWriter();
    public string Output => output.ToString();

    GameRun(string dataPath)
    {
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
    }

    /// <summary>Starts the game (from the first scene, or the one named) on a data folder, new or kept from an earlier run.</summary>
    public static GameRun Start(string scene = null, string dataPath = null, string version = null)
    {
        Statics.Restore();
        var run = new GameRun(dataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", run.DataPath);
        Environment.SetEnvironmentVariable("GAME_HOST_MAP", PromoServer.HostMap);
        Environment.SetEnvironmentVariable("GAME_VERSION", version);
        Console.SetOut(run.output);
        Host.Start(scene);
        return run;
    }

    /// <summary>Carries out the commands (separated by ';') and returns what they printed.</summary>
    public string Do(string commands)
    {
        Console.SetOut(output);
        int from = output.GetStringBuilder().Length;
        foreach (string c in commands.Split(';'))
            if (!Host.Command(c)) break;
        return Output.Substring(from);
    }

    public void NoErrors() => Assert.Empty(Engine.Errors);

    public static GameObject Find(string name) => UnityEngine.Object.FindObjectsOfType<GameObject>().LastOrDefault(g => g.name == name);
}

/// <summary>Puts every static field of the game and of the stand-ins back to its value at program start.</summary>
static class Statics
{
    static List<(FieldInfo field, object value)> saved;

    static IEnumerable<Type> Types() => new[] { typeof(Engine).Assembly, typeof(Manager).Assembly }
        .SelectMany(a => a.GetTypes())
        .SelectMany(t => { var all = new List<Type> { t }; for (Type b = t.BaseType; b != null; b = b.BaseType) if (b.IsConstructedGenericType) all.Add(b); return all; })
        .Where(t => !t.ContainsGenericParameters).Distinct();

    public static void Restore()
    {
        if (saved == null)
        {
            saved = new List<(FieldInfo, object)>();
            foreach (Type t in Types())
            {
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral) saved.Add((f, Copy(f.GetValue(null))));
            }
            return;
        }
        foreach (var (f, v) in saved)
        {
            if (!f.IsInitOnly) { f.SetValue(null, Copy(v)); continue; }
            object cur = f.GetValue(null);
            if (cur is IDictionary d) { d.Clear(); foreach (DictionaryEntry e in (IDictionary)v) d.Add(e.Key, e.Value); }
            else if (cur is IList l && !(cur is Array)) { l.Clear(); foreach (object e in (IList)v) l.Add(e); }
            else if (cur is IEnumerable && cur.GetType().GetMethod("Clear") is MethodInfo clear && !((IEnumerable)v).Cast<object>().Any()) clear.Invoke(cur, null);
        }
    }

    // collections are kept by their contents, so a change to them is undone too
    static object Copy(object v) => v switch
    {
        IDictionary d when v.GetType().IsGenericType => Activator.CreateInstance(v.GetType(), d),
        IList l when v.GetType().IsGenericType => Activator.CreateInstance(v.GetType(), l),
        _ => v,
    };
}

/// <summary>The promotion server's stand-in (stubs/PromoServer), started once on a free port of this machine.</summary>
public static class PromoServer
{
    static readonly Lazy<string> map = new Lazy<string>(Begin);
    public static string HostMap => map.Value;

    static string Begin()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "stubs", "PromoServer"))) dir = Path.GetDirectoryName(dir);
        var psi = new ProcessStartInfo("bash", Path.Combine(dir, "stubs", "PromoServer", "serve.sh")) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
        psi.Environment["PORT"] = port.ToString();
        var server = Process.Start(psi);
        AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { server.Kill(true); } catch { } };
        for (int i = 0; i < 100; i++)
        {
            try { using var c = new TcpClient("127.0.0.1", port); break; }
            catch (SocketException) { System.Threading.Thread.Sleep(100); }
        }
        string target = "127.0.0.1:" + port;
        return "cross.promoserver.example=" + target + ",www.gamestudio.example=" + target;
    }
}
