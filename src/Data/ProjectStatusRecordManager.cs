using System;
using System.Collections;
using System.Data;

namespace PPM.Data
{
    /// <summary>
    /// Reads and writes project status records in the ProjectStatusRecord table. Each change is
    /// saved to the database file at once.
    /// </summary>
    public class ProjectStatusRecordManager
    {
        private PPM.Data.DataEngine currentDatabase;

        /// <summary>
        /// Works on the status records of that database.
        /// </summary>
        public ProjectStatusRecordManager(PPM.Data.DataEngine de)
        {
            this.currentDatabase = de;
        }

        /// <summary>
        /// Returns the project's status records, oldest first, so that the last one is the newest.
        /// A project with no status records gives an empty array.
        /// </summary>
        public PPM.Data.ProjectStatusRecord[] GetAllProjectStatusRecords(int projectID)
        {
            System.Collections.ArrayList projectStatusRecords = new System.Collections.ArrayList();

            // Take the project's rows in ID order
            foreach (System.Data.DataRow row in
                this.currentDatabase.GetTable("ProjectStatusRecord").Select("", "ProjectStatusRecordID"))
            {
                if ((int)row["ProjectID"] == projectID)
                {
                    projectStatusRecords.Add(this.ToProjectStatusRecord(row));
                }
            }

            return (PPM.Data.ProjectStatusRecord[])projectStatusRecords.ToArray(typeof(PPM.Data.ProjectStatusRecord));
        }

        /// <summary>
        /// Stores the status record as a new row and gives it the row's new ID.
        /// </summary>
        public void AddNew(PPM.Data.ProjectStatusRecord ps)
        {
            // Add the row for the project
            System.Data.DataRow row = this.currentDatabase.AddRow("ProjectStatusRecord");
            row["ProjectID"] = ps.ProjectID;
            ps.ProjectStatusRecordID = (int)row["ProjectStatusRecordID"];

            // Write the date and description, and save
            this.Update(ps);
        }

        /// <summary>
        /// Returns the stored status record with that ID.
        /// </summary>
        public PPM.Data.ProjectStatusRecord Load(int projectStatusRecordID)
        {
            return this.ToProjectStatusRecord(this.currentDatabase.GetTable("ProjectStatusRecord").Rows.Find(projectStatusRecordID));
        }

        /// <summary>
        /// Writes the status record's date and description back to the row with its ID.
        /// </summary>
        public void Update(PPM.Data.ProjectStatusRecord ps)
        {
            System.Data.DataRow row = this.currentDatabase.GetTable("ProjectStatusRecord").Rows.Find(ps.ProjectStatusRecordID);
            row["ProjectStatusRecordDate"] = ps.ProjectStatusRecordDate;
            row["ProjectStatusRecordDescription"] = ps.ProjectStatusRecordDescription;
            this.currentDatabase.Save();
        }

        /// <summary>
        /// Removes the status record with that ID.
        /// </summary>
        public void Delete(int projectStatusRecordID)
        {
            this.currentDatabase.GetTable("ProjectStatusRecord").Rows.Find(projectStatusRecordID).Delete();
            this.currentDatabase.Save();
        }

        /// <summary>
        /// Copies a row into a new status record.
        /// </summary>
        private PPM.Data.ProjectStatusRecord ToProjectStatusRecord(System.Data.DataRow row)
        {
            PPM.Data.ProjectStatusRecord ps = new PPM.Data.ProjectStatusRecord();
            ps.ProjectStatusRecordID = (int)row["ProjectStatusRecordID"];
            ps.ProjectID = (int)row["ProjectID"];
            ps.ProjectStatusRecordDate = (DateTime)row["ProjectStatusRecordDate"];
            ps.ProjectStatusRecordDescription = (string)row["ProjectStatusRecordDescription"];
            return ps;
        }
    }
}
