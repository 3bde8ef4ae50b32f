/*
 * Runs the build checks through FenviDor.TaskExtensions.Run, then returns false and shows the
 * error pad if the rule context holds errors.
 */
using System;
using System.Threading.Tasks;
using FenviDor.Asynchronous;
using BuildPipeline;
using ErrorReporting;

namespace AsyncStateMachines
{
    internal partial class BuildCacheLoader
    {
        private async Task<bool> Build(
            ProjectBuildContext buildContext, IProgressMonitor progressMonitor, RuleContext ruleContext,
            bool isHmiGimped)
        {
            var This = this;

            // Run yields a task whose result is the lambda's own task. The outer await gets that
            // inner task, and the inner await waits for the checks to finish, so HasErrors is read
            // only after they complete.
            await await FenviDor.TaskExtensions.Run<Task>(async () =>
            {
                await This.GenerateDeviceModelsAsync(buildContext, progressMonitor, ruleContext, isHmiGimped);
            });

            if (ruleContext.HasErrors)
            {
                this.buildMessageService.AppendLine(this.configTemplate.Parse("${res:Build.Output.NotFinish}"));
                errorPad.BringToFront();
                return false;
            }

            return true;
        }
    }
}
