/*
 * Runs the Skills plugin end to end against real PowerShell scripts. Before each test, xUnit
 * creates a new instance. The constructor writes three scripts into a fresh temporary data
 * directory, routes standard error into a StringWriter so the ConsoleAgent's log lines can be
 * checked, and starts the plugin. Each test calls ExecuteSkillAsync through RunAsync, then checks
 * the returned dictionary, the captured log or the thrown exception. Dispose puts standard error
 * back and deletes the directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Xunit;

namespace Torritix.Remediation.Agent.Plugin.Skills.Tests
{
    /// <summary>
    /// Runs the Skills plugin as the host does, on a temporary agent data directory.
    /// </summary>
    public sealed class SkillsPluginTests : IDisposable
    {
        private readonly string _dataDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly StringWriter _log = new();
        /// <summary>
        /// Console.SetError affects the whole process, so Dispose must restore this writer or later
        /// output would keep going to the StringWriter.
        /// </summary>
        private readonly TextWriter _standardError = Console.Error;
        private readonly SkillsPlugin _plugin;

        public SkillsPluginTests()
        {
            string scripts = Directory.CreateDirectory(Path.Combine(_dataDirectory, Constants.PowershellDirectoryName)).FullName;
            // Hello returns a hashtable whose entries become the output: with Name=Ann it gives
            // Greeting="Hello Ann". Fails writes an error, and Sleeps runs long enough to be
            // cancelled.
            File.WriteAllText(Path.Combine(scripts, "Hello.ps1"), "param([string]$Name)\n@{ Greeting = \"Hello $Name\" }");
            File.WriteAllText(Path.Combine(scripts, "Fails.ps1"), "Write-Error 'disk is full'");
            File.WriteAllText(Path.Combine(scripts, "Sleeps.ps1"), "Start-Sleep -Seconds 60");
            // This redirect must come before the plugin starts, or the "started" log line would
            // not be captured.
            Console.SetError(_log);
            _plugin = new SkillsPlugin(new ConsoleAgent(_dataDirectory));
            _plugin.Start();
        }

        public void Dispose()
        {
            Console.SetError(_standardError);
            Directory.Delete(_dataDirectory, true);
        }

        private Task<Dictionary<string, object>> RunAsync(string skillName, string scriptName, CancellationToken cancellationToken = default)
        {
            // Every input except ScriptName is passed to the script as a parameter, so every
            // script receives Name=Ann.
            return _plugin.ExecuteSkillAsync(skillName, new() { ["ScriptName"] = scriptName, ["Name"] = "Ann" }, cancellationToken);
        }

        [Fact]
        public void HostStartsAndStopsThePlugin()
        {
            AgentPluginInfo info = _plugin.GetAgentPluginInfo();
            _plugin.Stop();

            Assert.Equal(new Guid(Constants.Skills.Id), info.PluginGuid);
            Assert.Equal("Plugin illustrating the use of the executing skills", info.PluginDescription);
            Assert.Contains("Skills plugin started", _log.ToString());
            Assert.Contains("Skills plugin Stopped", _log.ToString());
            Assert.DoesNotContain("Exception", _log.ToString());
        }

        [Fact]
        public async Task SkillRunsByNameAndReturnsTheScriptsHashtable()
        {
            Dictionary<string, object> output = await RunAsync("PowerShell", "Hello.ps1");

            Assert.Equal("Hello Ann", Assert.Single(output, e => e.Key == "Greeting").Value);
            Assert.Contains("Hello.ps1", _log.ToString());
        }

        /// <summary>
        /// The three cases are a name with no skill, a script that writes an error and a script
        /// that does not exist. Each must return null and log the failure.
        /// </summary>
        [Theory]
        [InlineData("NoSuchSkill", "Hello.ps1", "Skill is not available")]
        [InlineData("PowerShell", "Fails.ps1", "disk is full")]
        [InlineData("PowerShell", "Missing.ps1", "Missing.ps1")]
        public async Task UnknownSkillOrFailingScriptGivesNull(string skillName, string scriptName, string logged)
        {
            Assert.Null(await RunAsync(skillName, scriptName));
            Assert.Contains(logged, _log.ToString());
            Assert.Contains("Skill execution failed", _log.ToString());
        }

        [Fact]
        public async Task CancellingTheCallersTokenStopsTheScript()
        {
            using CancellationTokenSource cancellation = new();
            Task<Dictionary<string, object>> run = RunAsync("PowerShell", "Sleeps.ps1", cancellation.Token);
            // The delay gives the script time to start, so the cancel has to stop a running
            // pipeline.
            await Task.Delay(1000);
            DateTime cancelled = DateTime.UtcNow;
            cancellation.Cancel();

            OperationCanceledException e = await Assert.ThrowsAnyAsync<OperationCanceledException>(() => run);
            Assert.Equal(cancellation.Token, e.CancellationToken);
            // This bound is far below the script's 60 seconds, so passing shows the script was
            // stopped rather than waited out.
            Assert.True(DateTime.UtcNow - cancelled < TimeSpan.FromSeconds(30));
        }
    }
}
