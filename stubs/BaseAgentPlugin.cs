// Stand-in for the host's framework, which can't be had: only the members the plug-in uses.
using System;
using Torritix.Client.Framework.Interfaces;

namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// Base of a plug-in that the agent starts and stops.
    /// </summary>
    public abstract class BaseAgentPlugin
    {
        /// <summary>
        /// Initializes the plug-in with its agent and the name of its data store.
        /// </summary>
        protected BaseAgentPlugin(IAgent agent, string dataStoreName)
        {
            Log = agent.CreateLogger(dataStoreName, GetType());
        }

        /// <summary>
        /// The plug-in's logger.
        /// </summary>
        protected ILog Log { get; }

        /// <summary>
        /// Tells the agent about the plug-in.
        /// </summary>
        public abstract AgentPluginInfo GetAgentPluginInfo();

        /// <summary>
        /// Starts the plug-in; the agent calls it.
        /// </summary>
        public void Start() => OnPluginStarting();

        /// <summary>
        /// Stops the plug-in; the agent calls it.
        /// </summary>
        public void Stop() => OnPluginStopping();

        /// <summary>
        /// Called when the plug-in is starting.
        /// </summary>
        protected abstract void OnPluginStarting();

        /// <summary>
        /// Called when the plug-in is stopping.
        /// </summary>
        protected abstract void OnPluginStopping();
    }

    /// <summary>
    /// What a plug-in tells the agent about itself.
    /// </summary>
    public class AgentPluginInfo
    {
        /// <summary>
        /// Id of the plug-in.
        /// </summary>
        public Guid PluginGuid { get; set; }

        /// <summary>
        /// Name of the plug-in.
        /// </summary>
        public string PluginName { get; set; }

        /// <summary>
        /// Description of the plug-in.
        /// </summary>
        public string PluginDescription { get; set; }

        /// <summary>
        /// Version of the plug-in.
        /// </summary>
        public string PluginVersion { get; set; }
    }
}
