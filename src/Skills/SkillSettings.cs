using Torritix.Client.Framework.Interfaces;

namespace Torritix.Remediation.Skills
{
    /// <summary>
    /// Settings of one call, injected into the skills that the call resolves.
    /// </summary>
    public class SkillSettings
    {
        /// <summary>
        /// Logger of the call.
        /// </summary>
        public ILog log { get; set; }

        /// <summary>
        /// Folder that holds the PowerShell scripts.
        /// </summary>
        public string PowerShellFolderPath { get; set; }
    }
}
