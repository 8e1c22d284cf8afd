using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.Remediation.Skills
{
    /// <summary>
    /// Runs a script of the PowerShell folder, named by the input "ScriptName", with the other inputs as its parameters.
    /// </summary>
    public class PowerShellSkill : ISkill
    {
        private readonly SkillSettings _settings;

        /// <summary>
        /// Initializes the skill with the settings of its call.
        /// </summary>
        /// <param name="settings">settings.</param>
        public PowerShellSkill(SkillSettings settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// Name the skill is run by.
        /// </summary>
        public string Name => "PowerShell";

        /// <summary>
        /// Inputs of the run: the script name and the script's parameters.
        /// </summary>
        public Dictionary<string, object> Input { get; set; }

        /// <summary>
        /// The entries of each hashtable that the script returns.
        /// </summary>
        public Dictionary<string, object> Output { get; } = new();

        /// <summary>
        /// Runs the script; throws when it can't be found or writes an error.
        /// </summary>
        /// <param name="cancellationToken">cancellationToken, which stops the script.</param>
        public async Task ExecuteAsync(CancellationToken cancellationToken)
        {
            string scriptPath = Path.Combine(_settings.PowerShellFolderPath, (string)Input["ScriptName"]);
            _settings.log.Info("PowerShellSkill: Running script " + scriptPath);

            using PowerShell powerShell = PowerShell.Create();
            powerShell.AddCommand(scriptPath);
            foreach (KeyValuePair<string, object> parameter in Input.Where(i => i.Key != "ScriptName"))
            {
                powerShell.AddParameter(parameter.Key, parameter.Value);
            }

            PSDataCollection<PSObject> results = null;
            using (cancellationToken.Register(powerShell.Stop))
            {
                try
                {
                    results = await powerShell.InvokeAsync();
                }
                catch (PipelineStoppedException) when (cancellationToken.IsCancellationRequested)
                {
                }
            }

            // A stopped script may return or throw; either way the run ends as cancelled.
            cancellationToken.ThrowIfCancellationRequested();
            if (powerShell.HadErrors)
            {
                throw new InvalidOperationException(scriptPath + ": " + string.Join("; ", powerShell.Streams.Error));
            }

            foreach (Hashtable table in results.Select(r => r?.BaseObject).OfType<Hashtable>())
            {
                foreach (DictionaryEntry entry in table)
                {
                    Output[entry.Key.ToString()] = entry.Value is PSObject value ? value.BaseObject : entry.Value;
                }
            }
        }
    }
}
