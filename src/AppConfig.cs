/*
 * Reads a single yes/no option, AskOnParseFail, from AppData\Config.txt under the current
 * directory into MessageBoxOnParseFail, which defaults to true. A missing file is created with the
 * option set to 1, and reading or parsing errors fall back to true.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PokemonTTRPG_Lib
{
    public class AppConfig
    {
        public bool MessageBoxOnParseFail { get; set; }

        public AppConfig() 
        {
            MessageBoxOnParseFail = true;
        }

        /// <summary>
        /// Returns true only when reading or parsing threw. Creating the default file returns false
        /// without reading it, so the constructor's true stays in place.
        /// </summary>
        public bool LoadConfig()
        {
            if (!File.Exists(VersionChecker.CD + "\\AppData\\Config.txt"))
            {
                File.WriteAllText(VersionChecker.CD + "\\AppData\\Config.txt", "AskOnParseFail: 1");
                return false;
            }

            try
            {
                List<string> Lines = File.ReadAllLines(VersionChecker.CD + "\\AppData\\Config.txt").ToList();

                MessageBoxOnParseFail = GetConfigValue(Lines, "AskOnParseFail");

                return false;
            }
            catch
            {
                MessageBoxOnParseFail = true;
                return true;
            }
        }

        private bool GetConfigValue(List<string> lines, string option)
        {
            foreach (var line in lines)
            {
                string[] split = line.Split(':');
                // The first line whose trimmed text before the first colon matches wins. A
                // matching line with no colon makes split[1] throw.
                if (split[0].Trim() == option)
                {
                    split[1] = split[1].Trim();
                    return split[1] switch
                    {
                        "0" => false,
                        "1" => true,
                        _ => throw new Exception("Invalid config option!"),
                    };
                }
            }

            throw new Exception("Config option not found!");
        }
    }
}
