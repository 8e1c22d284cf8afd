// Stand-in for the host's framework, which can't be had: only the members the plug-in uses.
using System;

namespace Torritix.Client.Framework.Interfaces
{
    /// <summary>
    /// The agent that loads a plug-in.
    /// </summary>
    public interface IAgent
    {
        /// <summary>
        /// Folder that holds the agent's data.
        /// </summary>
        string AgentDataDirectory { get; }

        /// <summary>
        /// Creates a logger with the given name for the given type.
        /// </summary>
        ILog CreateLogger(string name, Type type);
    }

    /// <summary>
    /// A logger that the agent hands to a plug-in.
    /// </summary>
    public interface ILog
    {
        /// <summary>
        /// Logs an informational message.
        /// </summary>
        void Info(string message);

        /// <summary>
        /// Logs an error message.
        /// </summary>
        void Error(string message);

        /// <summary>
        /// Logs a debug message.
        /// </summary>
        void Debug(string message);

        /// <summary>
        /// Logs a trace message.
        /// </summary>
        void Trace(string message);
    }

    /// <summary>
    /// A plug-in of the host's framework; the plug-in only names the type.
    /// </summary>
    public interface IFrameworkPlugin
    {
    }

    /// <summary>
    /// Notifies a framework plug-in of conditions; the plug-in only names the type.
    /// </summary>
    public interface IFrameworkPluginConditionNotification
    {
    }
}
