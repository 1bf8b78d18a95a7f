/*
 * Exercises VersionChecker against real git repositories built under the temporary folder: a bare
 * remote, a clone in CD and a second clone, Other, that pushes new commits. IsLatestVersion is
 * checked three times: before cloning, after cloning, and after the remote moves on. Update is
 * checked by polling HEAD until it reaches the pushed commit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace PokemonTTRPG_Lib.Tests
{
    /// <summary>
    /// Needs git, and the README's test command, which puts stubs/ (cmd.exe, xdg-open) first on PATH.
    /// </summary>
    public class VersionCheckerTests : InTempDir
    {
        private static string Git(string directory, params string[] args)
        {
            // Only standard output is redirected; git's errors go to the console and are not
            // returned.
            var startInfo = new ProcessStartInfo("git") { WorkingDirectory = directory, RedirectStandardOutput = true };
            // The -c settings apply to this command only, so commits work without a global git
            // identity.
            foreach (string arg in new[] { "-c", "user.name=Test", "-c", "user.email=test@localhost" }.Concat(args))
            {
                startInfo.ArgumentList.Add(arg);
            }
            using var process = Process.Start(startInfo);
            // Standard output is read to the end before WaitForExit, so git cannot block on a full
            // pipe.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output.Trim();
        }

        private string Other => Path.Combine(Root, "other");

        /// <summary>
        /// A bare remote on main with one commit that holds "file", cloned into the current folder,
        /// and a second clone to push from.
        /// </summary>
        private void CloneRemote()
        {
            string remote = Path.Combine(Root, "remote.git");
            Git(Root, "init", "--bare", "-b", "main", remote);
            Git(Root, "clone", remote, Other);
            File.WriteAllText(Path.Combine(Other, "file"), "first");
            Git(Other, "add", "file");
            Git(Other, "commit", "-m", "first");
            Git(Other, "push", "origin", "main");
            // Clones straight into CD with ".", which works because InTempDir creates CD empty.
            Git(VersionChecker.CD, "clone", remote, ".");
        }

        private string PushFromOther()
        {
            // An empty commit moves main on the remote without changing "file".
            Git(Other, "commit", "--allow-empty", "-m", "second");
            Git(Other, "push", "origin", "main");
            return Git(Other, "rev-parse", "HEAD");
        }

        [Fact]
        public void IsGitInstalled_TrueWithGit_FalseWithOnlyStubsOnPath()
        {
            Assert.True(VersionChecker.IsGitInstalled());

            string path = Environment.GetEnvironmentVariable("PATH");
            // The stubs folder is found four levels above the test binaries; with it as the whole
            // PATH, no git executable can be found.
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs")));
            try
            {
                Assert.False(VersionChecker.IsGitInstalled());
            }
            finally
            {
                // PATH is restored in finally, because the other tests run git through it.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void IsLatestVersion_FalseOutsideACloneAndOnceTheRemoteMovesOn()
        {
            // CD is still an empty folder, not a clone, so this must be false.
            Assert.False(VersionChecker.IsLatestVersion());

            CloneRemote();
            Assert.True(VersionChecker.IsLatestVersion());

            PushFromOther();
            Assert.False(VersionChecker.IsLatestVersion());
        }

        [Fact]
        public void Update_DiscardsEditsAndPullsTheRemote()
        {
            CloneRemote();
            // An edit to a tracked file that Update is expected to discard.
            File.WriteAllText(Path.Combine(VersionChecker.CD, "file"), "edited");
            string latest = PushFromOther();

            VersionChecker.Update();

            // Polls up to 60 times, 500 ms apart (about 30 seconds), for HEAD to reach the pushed
            // commit.
            for (int i = 0; i < 60 && Git(VersionChecker.CD, "rev-parse", "HEAD") != latest; i++)
            {
                Thread.Sleep(500);
            }
            Assert.Equal(latest, Git(VersionChecker.CD, "rev-parse", "HEAD"));
            // The file reads "first" again: the empty second commit left it unchanged, so the edit
            // must have been discarded.
            Assert.Equal("first", File.ReadAllText(Path.Combine(VersionChecker.CD, "file")));
        }
    }
}
