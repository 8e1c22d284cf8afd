/*
 * Declares a contract for running a named skill asynchronously on an input dictionary and
 * returning an output dictionary.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.Remediation.Agent.Plugin.Skills {
    public interface ISkillExecution {
        Task<Dictionary<string, object>> ExecuteSkillAsync(string skillName, Dictionary<string, object> skillInput, CancellationToken cancellationToken);
    }
}
