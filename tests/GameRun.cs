// Runs the example (the game's start and host) in its own process with a data folder of its own,
// feeds it commands on standard input and keeps what it printed and what it saved.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using Xunit;

public sealed class GameRun
{
    public string DataPath { get; }
    public string Output { get; private set; } = "";

    public GameRun(string dataPath = null)
    {
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
    }

    /// <summary>Starts the game (from the first scene, or the one named), sends the commands, waits for it to end.</summary>
    public GameRun Play(string commands, string scene = null, string version = null)
    {
        var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll") + (scene == null ? "" : " " + scene))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
        };
        psi.Environment["GAME_DATA_PATH"] = DataPath;
        psi.Environment["GAME_HOST_MAP"] = PromoServer.HostMap;
        if (version != null) psi.Environment["GAME_VERSION"] = version;
        using var p = Process.Start(psi);
        var err = p.StandardError.ReadToEndAsync();
        var outp = p.StandardOutput.ReadToEndAsync();
        p.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
        p.StandardInput.Close();
        Assert.True(p.WaitForExit(240_000), "the game did not end");
        Output = outp.Result + err.Result;
        return this;
    }

    public Dictionary<string, JsonElement> Prefs
    {
        get
        {
            string f = Path.Combine(DataPath, "playerprefs.json");
            return File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(f)) : new Dictionary<string, JsonElement>();
        }
    }

    public int Pref(string key) => Prefs.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : 0;

    /// <summary>The printed screens, in order (each `show`).</summary>
    public string[] Screens => Output.Split("> show").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();

    public void NoErrors() => Assert.DoesNotContain("[error]", Output);
}

/// <summary>The promotion server's stand-in (stubs/PromoServer), started once on a free port of this machine.</summary>
public static class PromoServer
{
    static readonly Lazy<string> map = new Lazy<string>(Start);
    public static string HostMap => map.Value;

    static string Start()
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
