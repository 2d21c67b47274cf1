using System;

namespace PPM.Data
{
    /// <summary>
    /// One revision of a project's plan, as stored in the ProjectPlan table.
    /// </summary>
    public class ProjectPlan
    {
        public int ProjectPlanID;
        public int ProjectID;
        public DateTime ProjectPlanDate;
        public string ProjectPlanDescription;
    }
}
