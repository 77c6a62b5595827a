using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alvonia.TortaNiaMobile.Device;
using Microsoft.Extensions.DependencyInjection;

namespace Alvonia.TortaNiaMobile.Tests
{
    /// <summary>
    /// The app started through the device program's Phone on a fresh device folder, against its own backend stand-in.
    /// </summary>
    public sealed class TestPhone : IDisposable
    {
        public TestPhone()
        {
            Backend = new TestBackend();
            DataDirectory = Path.Combine(Path.GetTempPath(), "device-" + Guid.NewGuid().ToString("N"));
            Restart();
        }

        public TestBackend Backend { get; }

        public string DataDirectory { get; }

        /// <summary>
        /// The backend stand-in's data, as its next answers will read it.
        /// </summary>
        public WncBackend.Data Data => Backend.App.Services.GetRequiredService<WncBackend.Data>();

        public Phone Phone { get; private set; }

        /// <summary>
        /// Starts the app again on the same device folder; returns what the start did.
        /// </summary>
        public List<string> Restart()
        {
            Phone = new Phone();
            return Phone.Start(DataDirectory);
        }

        /// <summary>
        /// Runs the commands one after another; returns every line they printed.
        /// </summary>
        public List<string> Run(params string[] commands)
        {
            return commands.SelectMany(Phone.Run).ToList();
        }

        public List<string> LogIn(string user, string password)
        {
            return Run("type UsernameEntry " + user, "type PasswordEntry " + password, "tap LoginButton");
        }

        /// <summary>
        /// The rows that `show` prints for the list.
        /// </summary>
        public List<string> Rows(string list)
        {
            var lines = Run("show");
            var at = lines.FindIndex(line => line.TrimStart().StartsWith("ListView#" + list));
            var indent = lines[at].Length - lines[at].TrimStart().Length;
            return lines.Skip(at + 1).TakeWhile(line => line.Length - line.TrimStart().Length > indent)
                .Select(line => line.Trim()).Where(line => line.StartsWith("[")).ToList();
        }

        public void Dispose()
        {
            Backend.Dispose();
            Directory.Delete(DataDirectory, true);
        }
    }
}
