/*
 * Samples total processor time across all cores through a Windows performance counter and reports
 * the average of the most recent five samples. Each call to Percentage or ToString takes one new
 * sample, so the result depends on how often callers poll. Reset empties the window so the next
 * average starts fresh, and a failed sample yields -1.
 */
using System.Collections.Generic;
using SDI = System.Diagnostics;

namespace ZenraTra.General
{
    public class CPUUtilization
    {
        /// <summary>
        /// Window size. For example, samples 10, 20, 30, 40, 50 and 60 leave 20 through 60 in the
        /// window, which average to 40.
        /// </summary>
        private static readonly int cPerfAvg = 5;
        private List<float> lstPerf = new List<float>(cPerfAvg);

        SDI.PerformanceCounter cpuCounter = new SDI.PerformanceCounter();

        public CPUUtilization()
        {
            cpuCounter.CategoryName = "Processor";
            cpuCounter.CounterName = "% Processor Time";
            cpuCounter.InstanceName = "_Total";
        }

        public float Percentage()
        {
            float fPerfRecent = -1;
            try
            {
                float rImm = cpuCounter.NextValue();
                lstPerf.Add(rImm);
                while (lstPerf.Count > cPerfAvg)
                {
                    lstPerf.RemoveAt(0);
                }

                float rTot = .0f;
                foreach (float r in lstPerf)
                {
                    rTot += r;
                }
                fPerfRecent = rTot / lstPerf.Count;
            }
            catch
            {
                fPerfRecent = -1;
            }

            return (fPerfRecent);
        }

        public void Reset()
        {
            lstPerf.Clear();
        }

        public override string ToString()
        {
            // This takes a fresh sample, so each ToString call also shifts the averaging window; a
            // failure formats as "-1.00%".
            float rCPUPerc = Percentage();
            string sDisplay = string.Format("{0:##0.00}%", rCPUPerc);

            return (sDisplay);
        }
    }
}
