using System;
using System.Configuration;
using System.IO;
using System.ServiceModel;
using Xunit;

// The tests drive Windows Forms, which Mono runs on one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Syvetix.Tests
{
    /// <summary>
    /// The service stand-in, hosted for the tests on the port that the tests' App.config names
    /// (127.0.0.1), over a copy of its data folder; stopped when the tests end.
    /// </summary>
    public class StandInFixture : IDisposable
    {
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "stand-in-" + Guid.NewGuid().ToString("N"));
        private ServiceHost host;

        public StandInFixture()
        {
            Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "StandIn"), DataFolder);
            ServiceStandIn.Program.DataFolder = DataFolder;
            Start();
        }

        public void Start()
        {
            host = ServiceStandIn.Program.Open(new Uri(ConfigurationManager.AppSettings["UpdateServiceUrl"]).Port);
        }

        public void Stop()
        {
            host.Close();
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string folder in Directory.GetDirectories(from))
            {
                Copy(folder, Path.Combine(to, Path.GetFileName(folder)));
            }
        }

        public void Dispose()
        {
            host.Close();
            Directory.Delete(DataFolder, true);
        }
    }

    [CollectionDefinition("stand-in")]
    public class StandInCollection : ICollectionFixture<StandInFixture>
    {
    }
}
