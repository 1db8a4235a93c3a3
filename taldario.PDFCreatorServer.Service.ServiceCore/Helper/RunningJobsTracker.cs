/*
 * Holds running jobs in a list and serializes a snapshot array of them to JSON on request. Removal
 * matches on the job id of each job's first source file, not on the object reference.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using taldario.PDFCreator.Conversion.Jobs.Jobs;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Helper
{
    public class RunningJobsTracker: IRunningJobsTracker
    {
        private readonly List<Job> _runningJobs = new List<Job>();

        public void AddJob(Job job)
        {
            _runningJobs.Add(job);
        }

        public void RemoveJob(Job job)
        {
            RemoveElementFromList(job);
        }

        public string GenerateJobArrayAsJson()
        {
            return JsonConvert.SerializeObject(_runningJobs.ToArray());
        }

        private void RemoveElementFromList(Job job)
        {
            var indexOfElement = -1;
            for (var i = 0; i < _runningJobs.Count; i++)
            {
                // The loop stops at the first match, so a job added twice stays listed once after
                // one removal; an unmatched job leaves the list unchanged.
                if (_runningJobs.ElementAt(i).JobInfo.SourceFiles[0].JobId == job.JobInfo.SourceFiles[0].JobId)
                {
                    indexOfElement = i;
                    break;
                }
            }
            if (indexOfElement > -1)
            {
                _runningJobs.RemoveAt(indexOfElement);
            }

        }

    }
}
