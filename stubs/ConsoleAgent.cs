// Stand-in for the host's agent, which can't be had: its loggers write to standard error.
using System;
using Torritix.Client.Framework.Interfaces;

namespace Torritix.Client.Framework.Common
{
    /// <summary>
    /// An agent on a data directory given by its caller.
    /// </summary>
    public class ConsoleAgent : IAgent
    {
        /// <summary>
        /// Initializes the agent on the given data directory.
        /// </summary>
        public ConsoleAgent(string agentDataDirectory)
        {
            AgentDataDirectory = agentDataDirectory;
        }

        /// <summary>
        /// Folder that holds the agent's data.
        /// </summary>
        public string AgentDataDirectory { get; }

        /// <summary>
        /// Creates a logger that writes each line, with its level and the logger's name, to standard error.
        /// </summary>
        public ILog CreateLogger(string name, Type type) => new ConsoleLog(name);

        /// <summary>
        /// Writes each line to standard error.
        /// </summary>
        private sealed class ConsoleLog : ILog
        {
            private readonly string _name;

            public ConsoleLog(string name)
            {
                _name = name;
            }

            public void Info(string message) => Write("INFO", message);

            public void Error(string message) => Write("ERROR", message);

            public void Debug(string message) => Write("DEBUG", message);

            public void Trace(string message) => Write("TRACE", message);

            private void Write(string level, string message) => Console.Error.WriteLine($"{level} [{_name}] {message}");
        }
    }
}
