/*
 * Gives each test its own uniquely named folder under the temp path, created on construction and
 * deleted with its contents on Dispose.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LANTAVIA.Tests
{
    /// <summary>
    /// A fresh temporary folder per test, removed afterwards.
    /// </summary>
    public sealed class TestFolder : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lantavia-tests-" + Guid.NewGuid().ToString("N"));

        public TestFolder()
        {
            Directory.CreateDirectory(Path);
        }

        public string File(string name) => System.IO.Path.Combine(Path, name);

        public void Dispose()
        {
            // An IOException, such as one from a file still in use, is ignored so that cleanup
            // never fails the test.
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
