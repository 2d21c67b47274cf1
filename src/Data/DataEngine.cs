using System;
using System.Data;

namespace PPM.Data
{
    /// <summary>
    /// The project database: a DataSet kept with its schema in one XML file. Each table, such as
    /// ProjectPlan, holds an auto-increment ProjectPlanID, a ProjectID, a ProjectPlanDate and a
    /// ProjectPlanDescription.
    /// </summary>
    public class DataEngine
    {
        private string fileName;
        private System.Data.DataSet dataSet;

        /// <summary>
        /// Reads the database from the file, or creates it empty when the file doesn't exist.
        /// </summary>
        public DataEngine(string fileName)
        {
            this.fileName = fileName;
            this.dataSet = new System.Data.DataSet("PPM");

            if (System.IO.File.Exists(fileName))
            {
                // Read the tables with their schema
                this.dataSet.ReadXml(fileName, System.Data.XmlReadMode.ReadSchema);
            }
            else
            {
                // Create the empty tables
                this.AddTable("ProjectPlan");
                this.AddTable("ProjectStatusRecord");
            }
        }

        /// <summary>
        /// Creates a table whose four column names begin with its own name, as described above.
        /// </summary>
        private void AddTable(string tableName)
        {
            System.Data.DataTable table = this.dataSet.Tables.Add(tableName);

            // Add the ID column as the primary key
            System.Data.DataColumn id = table.Columns.Add(tableName + "ID", typeof(int));
            id.AutoIncrement = true;
            id.AutoIncrementSeed = 1;
            table.PrimaryKey = new System.Data.DataColumn[] { id };

            // Add the data columns
            table.Columns.Add("ProjectID", typeof(int));
            table.Columns.Add(tableName + "Date", typeof(DateTime));
            table.Columns.Add(tableName + "Description", typeof(string));
        }

        /// <summary>
        /// Returns the table of that name.
        /// </summary>
        public System.Data.DataTable GetTable(string tableName)
        {
            return this.dataSet.Tables[tableName];
        }

        /// <summary>
        /// Adds a row with a new ID to the table. The ID column's seed moves past that ID and is
        /// saved with the schema, so that no ID is given twice, even after a delete and a reload.
        /// </summary>
        public System.Data.DataRow AddRow(string tableName)
        {
            System.Data.DataTable table = this.GetTable(tableName);
            System.Data.DataRow row = table.NewRow();
            table.Rows.Add(row);

            // Move the seed past the new ID
            table.PrimaryKey[0].AutoIncrementSeed = (int)row[0] + 1;
            return row;
        }

        /// <summary>
        /// Writes the whole database with its schema to the file.
        /// </summary>
        public void Save()
        {
            this.dataSet.AcceptChanges();
            this.dataSet.WriteXml(this.fileName, System.Data.XmlWriteMode.WriteSchema);
        }
    }
}
