using System;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using Lamar;
using Torritix.Remediation.Skills;
using System.Linq;
using System.Collections.Generic;

namespace Torritix.Remediation.Agent.Plugin.Skills
{
    /// <summary>
    /// Represents a plugin developed using the Plugin SDK.
    /// </summary>
    [Plugin(Constants.Skills.Id, PluginName, Version = PluginVersion, Description = Description)]
    public sealed class SkillsPlugin : BaseAgentPlugin, ISkillExecution
    {
        /// <summary>
        /// Holds the plugin name.
        /// </summary>
        private const string PluginName = "Skills Plugin";

        /// <summary>
        /// Holds the plugin version.
        /// </summary>
        private const string PluginVersion = "1.0";

        /// <summary>
        /// LogId of SkillsPlugin
        /// </summary>
        public const string PluginLogId = "SKILLS";

        /// <summary>
        /// Provides additional information about the plugin.
        /// </summary>
        private const string Description = "Plugin illustrating the use of the executing skills";

        /// <summary>
        /// Holds the reference to agent interface.
        /// </summary>
        private readonly IAgent _agent;

        /// <summary>
        /// Holds reference to ILog object
        /// </summary>
        private readonly ILog _log;
        private static readonly AgentPluginInfo AgentPluginInfo = new()
        {
            PluginGuid = new System.Guid(Constants.Skills.Id),
            PluginName = PluginName,
            PluginDescription = Description,
            PluginVersion = PluginVersion
        };
        private const string PluginDataStoreName = "SKILLS";

        /// <summary>
        /// cancellationTokenSource
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// skill input dictionary
        /// </summary>
        private Dictionary<string, object> skillinput;
        
        private IFrameworkPlugin _instrumentationSdk;
        private IFrameworkPluginConditionNotification _saccPluginConditionNotification;
        private Task _registration;

        public override AgentPluginInfo GetAgentPluginInfo() => AgentPluginInfo;

        /// <summary>
        /// Initializes a new instance plugin.
        /// </summary>
        /// <param name="agent">Agent object for calling the plugin.</param>
        public SkillsPlugin(IAgent agent) : base(agent, PluginDataStoreName)
        {
            _agent = agent;
            _log = agent.CreateLogger(PluginDataStoreName, _agent.GetType());
            // This source is separate from the token passed to ExecuteSkillAsync; cancelling it on
            // stop does not cancel running skills.
            this._cancellationTokenSource = new CancellationTokenSource();
        }

        private Object _PluginConditionLock = new object();

        /// <summary>
        /// This method is called when the plugin is starting.
        /// </summary>
        protected override void OnPluginStarting()
        {
            _log.Info("SkillsPlugin: Skills plugin started...");
        }

        /// <summary>
        /// This method is called when the plugin is stopping.
        /// </summary>
        protected override void OnPluginStopping()
        {
            try
            {
                this._log.Info("SkillsPlugin: Stopping skills plugin...");
                if (this._cancellationTokenSource != null)
                {
                    // Cancel runs before Dispose, because Cancel throws on a disposed source.
                    this._cancellationTokenSource.Cancel();
                    this._cancellationTokenSource.Dispose();
                }
            }
            catch(Exception ex)
            {
                _log.Error("SkillsPluginOnPluginStopping :Exception while stopping plugin");
                _log.Trace(ex.Message);
            }
            _log.Info("SkillsPlugin: Skills plugin Stopped.");
        }

        /// <summary>
        /// Execute the skills 
        /// </summary>
        /// <param name="skillName">skillName.</param>
        /// <param name="input">input.</param>
        /// <param name="cancellationToken">cancellationToken.</param>
        /// <returns>outputs dictionary.</returns>
        public async Task<Dictionary<string, object>> ExecuteSkillAsync(string skillName, Dictionary<string, object> input, CancellationToken cancellationToken)
        {
            try
            {
                SkillSettings skillSettings = new()
                {
                    log = _log,
                    PowerShellFolderPath = Path.Combine(_agent.AgentDataDirectory, Constants.PowershellDirectoryName),
                };

                IContainer skillsContainer = SkillsContainer.GetContainer();
                using INestedContainer nestedSkillsContainer = skillsContainer.GetNestedContainer();
                // Injecting the settings into the nested container makes skills resolved from it
                // receive this call's log and script folder.
                nestedSkillsContainer.Inject(skillSettings);
                IEnumerable<ISkill> skills = nestedSkillsContainer.GetAllInstances<ISkill>();

                // Checked after skill resolution, so a cancelled token still pays the container
                // setup cost before stopping.
                cancellationToken.ThrowIfCancellationRequested();
                _log.Info("SkillsPlugin: Going to start executing skills");

                // Matching uses the current culture and ignores case, so the name is not compared
                // ordinally and the result can vary with the machine's culture; the first match
                // wins when several skills share a name.
                ISkill skill = skills.FirstOrDefault(s => string.Equals(s.Name, skillName, StringComparison.CurrentCultureIgnoreCase));
                if (skill is null)
                {
                    base.Log.Trace(nameof(SkillsPlugin) + " " + nameof(ExecuteSkillAsync) + ": " + skillName + " skill is not available.");
                    // This throw is caught by the general handler below, so a missing skill ends
                    // as a null result, not an exception.
                    throw new Exception("Skill is not available to execute");
                }

                // The caller's dictionary is assigned as is; the skill sees later changes the
                // caller makes to it.
                skill.Input = input;
                await skill.ExecuteAsync(cancellationToken);

                return skill.Output;

            }
            catch (OperationCanceledException e) when (e.CancellationToken == cancellationToken)
            {
                _log.Error("SkillsPlugin ExecuteSkillAsync: Canceled skill execution.");
                throw;
            }
            catch (Exception ex)
            {
                // Every non-cancellation failure, including a missing skill, is logged at debug
                // level and yields null.
                _log.Debug("SkillsPlugin ExecuteSkillAsync: Skill execution failed.");
                _log.Trace(ex.Message);
                return null;
            }

        }
    }
}
