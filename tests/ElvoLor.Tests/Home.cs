using System;
using System.IO;
using Xunit;

// HOME is the app's personal folder, shared by the whole process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElvoLor.Tests
{
    static class Home
    {
        /// <summary>
        /// Points the app's personal folder (database, uuid.txt) at a new empty folder, and returns it.
        /// </summary>
        public static string UseNew()
        {
            var folder = Path.Combine(Path.GetTempPath(), "elvolor-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("HOME", folder);
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
        }
    }
}
