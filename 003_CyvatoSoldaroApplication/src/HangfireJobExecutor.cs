/*
 * Runs a named scheduled job through the job schedule service, which is resolved from a new DI
 * scope.
 */
using System.Threading.Tasks;
using Cyvato.Soldaro.Core.Common.Interface;
using Microsoft.Extensions.DependencyInjection;

public static class HangfireJobExecutor
{
    public static async Task ExecuteJob(string jobName)
    {
        // The scope is disposed only after the awaited job finishes, so scoped services live for
        // exactly one run.
        using (var scope = ServiceActivator.GetScope())
        {
            var jobScheduleService = scope.ServiceProvider.GetRequiredService<IJobScheduleService>();
            await jobScheduleService.ExecuteJob(jobName);
        }
    }
}
