using System;
using System.Windows.Forms;

namespace PPM
{
    /// <summary>
    /// The start: opens the project database and shows the Edit Project dialog for one project.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// The first argument is the project's ID (1 when there is none). Unless the dialog is
        /// cancelled, the project's details are written to standard output when it closes.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Open the project database in the working folder
            PPM.Data.DataEngine de = new PPM.Data.DataEngine("PPM.xml");

            // Take the project ID
            int projectID = 1;
            if (args.Length != 0)
            {
                projectID = Int32.Parse(args[0]);
            }

            // Create the dialog with the choices of a project's status
            frmEditProject frm = new frmEditProject(de, projectID);
            frm.cboProjectStatus.Items.AddRange(new object[] { "Not Started", "In Progress", "On Hold", "Complete" });

            // Show the dialog until it closes
            Application.Run(frm);

            // Write the details
            if (frm.DialogResult != DialogResult.Cancel)
            {
                Console.WriteLine("Name: " + frm.txtProjectName.Text);
                Console.WriteLine("Status: " + frm.cboProjectStatus.Text);
                Console.WriteLine("Due On: " + frm.dtpProjectDue.Value.ToShortDateString());
                Console.WriteLine("Details: " + frm.txtProjectDescription.Text);
            }
        }
    }
}
