/*
 * Checks that the plan and status record managers keep their records when the database file is
 * reopened. Each test writes through one manager, then builds a new DataEngine and manager on the
 * same temporary file and reads the records back, so a change kept only in memory by the first
 * pair would fail the asserts. The tests cover four rules: records are filtered by project ID,
 * they come back in the order they were added, updates and deletes survive the reopen, and an ID
 * handed out after a delete is larger than the deleted one.
 */
using System;
using System.IO;
using Xunit;

namespace PPM.Tests
{
    /// <summary>
    /// The managers on a database file that is reopened between the steps, as at the next start.
    /// </summary>
    public class DataTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own GUID-named file
        /// and none of them share data.
        /// </summary>
        private string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".xml");

        public void Dispose()
        {
            // Runs after each test; File.Delete does not throw if the file was never written.
            File.Delete(this.fileName);
        }

        /// <summary>
        /// The date is fixed so that only the description tells the plans apart. The test later
        /// reads ProjectPlanID from the returned object, which relies on AddNew setting the ID on
        /// the instance it was given.
        /// </summary>
        private PPM.Data.ProjectPlan AddPlan(PPM.Data.ProjectPlanManager ppm, int projectID, string description)
        {
            PPM.Data.ProjectPlan pp = new PPM.Data.ProjectPlan();
            pp.ProjectID = projectID;
            pp.ProjectPlanDate = new DateTime(2020, 1, 1);
            pp.ProjectPlanDescription = description;
            ppm.AddNew(pp);
            return pp;
        }

        private PPM.Data.ProjectStatusRecord AddStatus(PPM.Data.ProjectStatusRecordManager psm, int projectID, string description)
        {
            PPM.Data.ProjectStatusRecord ps = new PPM.Data.ProjectStatusRecord();
            ps.ProjectID = projectID;
            ps.ProjectStatusRecordDate = new DateTime(2020, 1, 1);
            ps.ProjectStatusRecordDescription = description;
            psm.AddNew(ps);
            return ps;
        }

        [Fact]
        public void ProjectPlansPersistPerProjectInOrderWithNewIDs()
        {
            PPM.Data.ProjectPlanManager ppm = new PPM.Data.ProjectPlanManager(new PPM.Data.DataEngine(this.fileName));
            this.AddPlan(ppm, 1, "A");
            this.AddPlan(ppm, 2, "other project");
            PPM.Data.ProjectPlan b = this.AddPlan(ppm, 1, "B");
            PPM.Data.ProjectPlan c = this.AddPlan(ppm, 1, "C");

            // Reopening here means the reads below must come from the file, not from the first
            // manager's memory.
            ppm = new PPM.Data.ProjectPlanManager(new PPM.Data.DataEngine(this.fileName));
            PPM.Data.ProjectPlan[] plans = ppm.GetAllProjectPlans(1);
            Assert.Equal(new string[] { "A", "B", "C" }, new string[] {
                plans[0].ProjectPlanDescription, plans[1].ProjectPlanDescription, plans[2].ProjectPlanDescription });
            // A project with no plans yields an empty array, not null.
            Assert.Empty(ppm.GetAllProjectPlans(3));

            b.ProjectPlanDescription = "B2";
            b.ProjectPlanDate = new DateTime(2021, 2, 3);
            ppm.Update(b);
            // The objects added before the reopen are reused here, so their IDs must match the
            // stored records.
            ppm.Delete(c.ProjectPlanID);

            ppm = new PPM.Data.ProjectPlanManager(new PPM.Data.DataEngine(this.fileName));
            Assert.Equal(2, ppm.GetAllProjectPlans(1).Length);
            Assert.Equal("B2", ppm.Load(b.ProjectPlanID).ProjectPlanDescription);
            Assert.Equal(new DateTime(2021, 2, 3), ppm.Load(b.ProjectPlanID).ProjectPlanDate);
            // c held the highest ID handed out so far, so a larger ID for D shows the deleted ID
            // is not handed out again.
            Assert.True(this.AddPlan(ppm, 1, "D").ProjectPlanID > c.ProjectPlanID);
        }

        [Fact]
        public void ProjectStatusRecordsPersistPerProjectInOrderWithNewIDs()
        {
            // The record for project 2 goes first, so project 1's records are not the first ones
            // in the file.
            PPM.Data.ProjectStatusRecordManager psm = new PPM.Data.ProjectStatusRecordManager(new PPM.Data.DataEngine(this.fileName));
            this.AddStatus(psm, 2, "other project");
            PPM.Data.ProjectStatusRecord a = this.AddStatus(psm, 1, "A");
            PPM.Data.ProjectStatusRecord b = this.AddStatus(psm, 1, "B");

            psm = new PPM.Data.ProjectStatusRecordManager(new PPM.Data.DataEngine(this.fileName));
            PPM.Data.ProjectStatusRecord[] records = psm.GetAllProjectStatusRecords(1);
            Assert.Equal(new string[] { "A", "B" }, new string[] {
                records[0].ProjectStatusRecordDescription, records[1].ProjectStatusRecordDescription });

            a.ProjectStatusRecordDescription = "A2";
            psm.Update(a);
            psm.Delete(b.ProjectStatusRecordID);

            psm = new PPM.Data.ProjectStatusRecordManager(new PPM.Data.DataEngine(this.fileName));
            records = psm.GetAllProjectStatusRecords(1);
            Assert.Single(records);
            Assert.Equal("A2", records[0].ProjectStatusRecordDescription);
            // b was the last ID given and was deleted, so C's larger ID shows IDs keep rising
            // after a delete.
            Assert.True(this.AddStatus(psm, 1, "C").ProjectStatusRecordID > b.ProjectStatusRecordID);
        }
    }
}
