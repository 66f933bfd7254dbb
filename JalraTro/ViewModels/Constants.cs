using System;
using System.Collections.Generic;

namespace JalraTro.ViewModels
{
    public static class Constants
    {
        /// <summary>
        /// Oldest server version this app works with.
        /// </summary>
        public static readonly Version MIN_SCHOOLTOOL_VERSION = new Version(20, 0, 0);

        /// <summary>
        /// One entry per app version: the help pages that version shows.
        /// </summary>
        public static readonly IEnumerable<HelpVersionUrl> HELP_VERSION_URL = new List<HelpVersionUrl>
        {
            new HelpVersionUrl { Version = "1.0.0", LoginHelpUrl = "https://help.example.com/jalratro/1.0.0/login", HelpUrl = "https://help.example.com/jalratro/1.0.0/help" }
        };
    }

    public class HelpVersionUrl
    {
        public string Version { get; set; }
        public string LoginHelpUrl { get; set; }
        public string HelpUrl { get; set; }
    }
}
