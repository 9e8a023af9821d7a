using System;
using System.Net;

namespace ExcelAddIn1
{
    /// <summary>
    /// Asks the update site which version of the add-in is the newest (its file version.info).
    /// </summary>
    public static class ExDEGAUpdater
    {
        /// <summary>
        /// Where version.info and the setup packages are published; a test may point it elsewhere.
        /// </summary>
        public static string UpdateSite { get; set; } = "http://www.genereport.example/files/img/ExSCEA/";

        /// <summary>
        /// The newest version the site offers, once UpdateCheck has read it.
        /// </summary>
        public static string New { get; private set; }

        /// <summary>
        /// True when the site offers a newer version than currentVersion. An unreachable site or an
        /// unreadable version means no update.
        /// </summary>
        public static bool UpdateCheck(string currentVersion)
        {
            try
            {
                using (WebClient wc = new WebClient())
                {
                    New = wc.DownloadString(UpdateSite + "version.info").Trim();
                }
                return Version.Parse(New) > Version.Parse(currentVersion);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
