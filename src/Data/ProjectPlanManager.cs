using System;
using System.Collections;
using System.Data;

namespace PPM.Data
{
    /// <summary>
    /// Reads and writes project plans in the ProjectPlan table. Each change is saved to the
    /// database file at once.
    /// </summary>
    public class ProjectPlanManager
    {
        private PPM.Data.DataEngine currentDatabase;

        /// <summary>
        /// Works on the plans of that database.
        /// </summary>
        public ProjectPlanManager(PPM.Data.DataEngine de)
        {
            this.currentDatabase = de;
        }

        /// <summary>
        /// Returns the project's plans, oldest first, so that the last one is the newest revision.
        /// A project with no plans gives an empty array.
        /// </summary>
        public PPM.Data.ProjectPlan[] GetAllProjectPlans(int projectID)
        {
            System.Collections.ArrayList projectPlans = new System.Collections.ArrayList();

            // Take the project's rows in ID order
            foreach (System.Data.DataRow row in
                this.currentDatabase.GetTable("ProjectPlan").Select("", "ProjectPlanID"))
            {
                if ((int)row["ProjectID"] == projectID)
                {
                    projectPlans.Add(this.ToProjectPlan(row));
                }
            }

            return (PPM.Data.ProjectPlan[])projectPlans.ToArray(typeof(PPM.Data.ProjectPlan));
        }

        /// <summary>
        /// Stores the plan as a new row and gives it the row's new ID.
        /// </summary>
        public void AddNew(PPM.Data.ProjectPlan pp)
        {
            // Add the row for the project
            System.Data.DataRow row = this.currentDatabase.AddRow("ProjectPlan");
            row["ProjectID"] = pp.ProjectID;
            pp.ProjectPlanID = (int)row["ProjectPlanID"];

            // Write the date and description, and save
            this.Update(pp);
        }

        /// <summary>
        /// Returns the stored plan with that ID.
        /// </summary>
        public PPM.Data.ProjectPlan Load(int projectPlanID)
        {
            return this.ToProjectPlan(this.currentDatabase.GetTable("ProjectPlan").Rows.Find(projectPlanID));
        }

        /// <summary>
        /// Writes the plan's date and description back to the row with its ID.
        /// </summary>
        public void Update(PPM.Data.ProjectPlan pp)
        {
            System.Data.DataRow row = this.currentDatabase.GetTable("ProjectPlan").Rows.Find(pp.ProjectPlanID);
            row["ProjectPlanDate"] = pp.ProjectPlanDate;
            row["ProjectPlanDescription"] = pp.ProjectPlanDescription;
            this.currentDatabase.Save();
        }

        /// <summary>
        /// Removes the plan with that ID.
        /// </summary>
        public void Delete(int projectPlanID)
        {
            this.currentDatabase.GetTable("ProjectPlan").Rows.Find(projectPlanID).Delete();
            this.currentDatabase.Save();
        }

        /// <summary>
        /// Copies a row into a new plan.
        /// </summary>
        private PPM.Data.ProjectPlan ToProjectPlan(System.Data.DataRow row)
        {
            PPM.Data.ProjectPlan pp = new PPM.Data.ProjectPlan();
            pp.ProjectPlanID = (int)row["ProjectPlanID"];
            pp.ProjectID = (int)row["ProjectID"];
            pp.ProjectPlanDate = (DateTime)row["ProjectPlanDate"];
            pp.ProjectPlanDescription = (string)row["ProjectPlanDescription"];
            return pp;
        }
    }
}
