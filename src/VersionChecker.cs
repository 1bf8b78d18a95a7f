/*
 * Drives the git command line through cmd.exe to check whether git is present and whether local
 * HEAD matches the upstream of main. It updates by writing and launching a batch script. Command
 * output is redirected into text files in GitData and read back, so each command feeding a file
 * waits for cmd to exit first. Update writes the script one directory above the current directory
 * and starts it without waiting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Policy;

namespace PokemonTTRPG_Lib
{
    public class VersionChecker
    {
        public static string CD => Environment.CurrentDirectory;
        public static string GitDir => CD + "\\GitData";

        public static bool IsGitInstalled()
        {
            if (!Directory.Exists(GitDir))
            {
                Directory.CreateDirectory(GitDir);
            }

            // A missing or empty output file makes the read throw, which the catch turns into
            // false, just like a "not recognized" line.
            RunCommand($"git --version > \"{GitDir}\\GitVersion.txt\"", closeOnComplete: true, runHidden: true, runAsAdmin: false, waitForComplete: true);

            try
            {
                string gitVersion = File.ReadAllLines(GitDir + "\\GitVersion.txt")[0];
                    
                if (gitVersion.ToLower().Contains("not recognized"))
                {
                    return false;
                }
                
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool IsLatestVersion()
        {
            if (!Directory.Exists(GitDir))
            {
                Directory.CreateDirectory(GitDir);
            }

            RunCommand($"git rev-parse HEAD > \"{GitDir}\\CurrentVersion.txt\"", closeOnComplete: true, runHidden: true, runAsAdmin: false, waitForComplete: true); 
            string currentVersion = File.ReadAllLines(GitDir + "\\CurrentVersion.txt").FirstOrDefault();

            // Refreshes remote-tracking refs so that the upstream lookup below sees the remote's
            // newest commit.
            RunCommand($"git remote update", closeOnComplete: true, runHidden: true, runAsAdmin: false, waitForComplete: true);

            // The doubled braces yield the literal main@{upstream} in the command.
            RunCommand($"git rev-parse main@{{upstream}} > \"{GitDir}\\LatestVersion.txt\"", runHidden: true, waitForComplete: true, runAsAdmin: false);
            string latestVersion = File.ReadAllLines(GitDir + "\\LatestVersion.txt").FirstOrDefault();

            // A missing hash counts as not latest. Otherwise the two commit hashes are compared as
            // strings.
            return latestVersion != null && latestVersion == currentVersion;
        }

        public static void Update()
        {
            // The script waits three seconds, discards local edits to tracked files, pulls, then
            // keeps its window open until Enter is pressed.
            List<string> commandLines = new List<string>() 
            {
                "@echo off",
                "timeout /t 3",
                "echo Updating local git data",
                "git remote update",
                "echo Reverting changes to current version",
                "git restore . --ignore-unmerged",
                "echo Updating to newest version",
                "git pull",
                "set /p E=Enter to close:"
            };


            string dir = new DirectoryInfo(CD).Parent.ToString();
            File.WriteAllLines(dir + "\\Update.bat", commandLines);
            StartProcess(dir + "\\Update.bat");
        }

        /// <summary>
        /// /C closes cmd after the command and /K leaves it open. UseShellExecute must be true for
        /// the runas verb to apply.
        /// </summary>
        public static void RunCommand(string command, bool runHidden, bool runAsAdmin = false, bool closeOnComplete = true, bool waitForComplete = false, string directory = "")
        {
            using Process proc = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = "cmd.exe";
            if (closeOnComplete)
            {
                startInfo.Arguments = "/C " + command;
            }
            else
            {
                startInfo.Arguments = "/K " + command;
            }
            startInfo.UseShellExecute = true;

            if (!string.IsNullOrEmpty(directory))
            {
                startInfo.WorkingDirectory = directory;
            }
            else
            {
                startInfo.WorkingDirectory = CD;
            }

            if (runHidden)
            {
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            }

            if (runAsAdmin)
            {
                startInfo.Verb = "runas";
            }

            proc.StartInfo = startInfo;

            try
            {
                proc.Start();
                if (waitForComplete)
                {
                    proc.WaitForExit();
                }
            }
            catch (System.ComponentModel.Win32Exception)
            {
                return;
            }
        }

        public static void StartProcess(string process)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(process);
            startInfo.UseShellExecute = true;
            // Disposing releases only this handle. The started script keeps running.
            Process.Start(startInfo)?.Dispose();
        }
    }
}
