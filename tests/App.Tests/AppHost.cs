// Runs the app on the Android host as a device would, against the backend stand-in started once
// in-process on free loopback ports, and returns what the host printed.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Tests
{
    public static class AppHost
    {
        static readonly Lazy<(int port, int mqtt)> server = new Lazy<(int, int)>(() =>
        {
            int Free() { var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); var p = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop(); return p; }
            var ports = (Free(), Free());
            Bravedor.Server.Program.Start(ports.Item1, ports.Item2).GetAwaiter().GetResult();
            return ports;
        });

        public static int ServerPort => server.Value.port;
        public static int MqttPort => server.Value.mqtt;

        /// <summary>A new app-data folder, as on a freshly installed device.</summary>
        public static string NewData() => Directory.CreateTempSubdirectory("bravedor").FullName;

        /// <summary>Registers a new user (password "pw") at the server stand-in; returns the commands that log it in on a new
        /// device and accept the terms. id is its user id.</summary>
        public static string[] LogInNewUser(out string id)
        {
            var mail = Guid.NewGuid().ToString("N") + "@mail.example";
            using var http = new HttpClient();
            var r = http.PostAsync($"http://127.0.0.1:{ServerPort}/sso/bravedor-login/regext/adduser", new FormUrlEncodedContent(new Dictionary<string, string>
                { ["mail"] = mail, ["password"] = "pw", ["givenName"] = "A", ["familyName"] = "B", ["country"] = "IT" })).Result.EnsureSuccessStatusCode();
            id = (string)JObject.Parse(r.Content.ReadAsStringAsync().Result)["user"]["id"];
            return new[] { "wait 4", "type username " + mail, "type password pw", "tap container_sign_in", "wait 3",
                "tap termsFirstCheckBox", "tap termsSecondCheckBox", "tap termsNextButton" };
        }

        /// <summary>A new device where a new user has logged in and accepted the terms; output is what that run printed.</summary>
        public static string NewUserDevice(out string output)
        {
            var data = NewData();
            output = Run(data, LogInNewUser(out _).Append("wait 2").ToArray());
            return data;
        }

        /// <summary>Starts the app, sends the host commands one a line, then quit; returns the output.</summary>
        public static string Run(string data, params string[] commands)
        {
            var bin = AppContext.BaseDirectory;
            var root = bin;
            while (!File.Exists(Path.Combine(root, "Bravedor.sln"))) root = Path.GetDirectoryName(root);
            var config = new DirectoryInfo(bin.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name;
            string Out(string project) => Path.Combine(root, project, "bin", config, "net10.0");
            var psi = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
            };
            foreach (var a in new[] { Path.Combine(Out("stubs/Android/Host"), "AndroidHost.dll"), Path.Combine(Out("com.bravedor.tallato"), "com.bravedor.tallato.dll"), Path.Combine(root, "com.bravedor.tallato"), data })
                psi.ArgumentList.Add(a);
            psi.Environment["BRAVEDOR_SERVER"] = "http://127.0.0.1:" + server.Value.port;
            psi.Environment["BRAVEDOR_MQTT"] = "127.0.0.1:" + server.Value.mqtt;
            using var p = Process.Start(psi);
            var err = p.StandardError.ReadToEndAsync();
            var output = p.StandardOutput.ReadToEndAsync();
            foreach (var c in commands) p.StandardInput.WriteLine(c);
            p.StandardInput.WriteLine("quit");
            if (!p.WaitForExit(120000)) p.Kill();
            return output.Result + err.Result;
        }
    }
}
