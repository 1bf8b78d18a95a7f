using System;
using System.IO;
using Xunit;

// The library's paths follow the process-wide current directory, so tests must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PokemonTTRPG_Lib.Tests
{
    /// <summary>
    /// Runs each test in a fresh current directory two levels inside a temporary folder, so that
    /// files named with Windows separators ("cd\AppData", "up\Update.bat") land inside it too.
    /// </summary>
    public abstract class InTempDir : IDisposable
    {
        private readonly string oldDirectory = Environment.CurrentDirectory;
        protected readonly string Root = Directory.CreateTempSubdirectory().FullName;

        protected InTempDir()
        {
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Root, "up", "cd")).FullName;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldDirectory;
            Directory.Delete(Root, true);
        }
    }
}
