using System;

namespace PPM.Data
{
    /// <summary>
    /// One status record of a project, as stored in the ProjectStatusRecord table.
    /// </summary>
    public class ProjectStatusRecord
    {
        public int ProjectStatusRecordID;
        public int ProjectID;
        public DateTime ProjectStatusRecordDate;
        public string ProjectStatusRecordDescription;
    }
}
