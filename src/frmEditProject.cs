/*
 * Edits one project on a form with three tabs: its details, its plans and its status records,
 * where plans and records are browsed one at a time. The constructor loads the plans and status
 * records for the project ID through two managers built on the given data engine. It also points
 * each browse index at the last entry and swaps a placeholder label for a date picker. Add and
 * Edit do not open a new window: they hide the tab control to show a shared editor and store a
 * code in pseudoModalDialogState. The next close request then commits the change and cancels the
 * close, while the Cancel menu item discards it. One context menu serves every text box, and its
 * actions go to whichever box last got focus, as recorded in ContextMenuSourceControl.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PPM
{
    public class frmEditProject : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// These edit controls for the project's own fields are public, so code outside the form
        /// can fill and read them; nothing in this class loads or saves their values.
        /// </summary>
        public System.Windows.Forms.TextBox txtProjectName;
        public System.Windows.Forms.ComboBox cboProjectStatus;
        /// <summary>
        /// Marks only the position and size for dtpProjectDue; the constructor copies its bounds
        /// and then removes it from the form.
        /// </summary>
        private System.Windows.Forms.Label lblDueOnPlaceholder;
        private System.Windows.Forms.MainMenu menuMain;
        private System.Windows.Forms.MenuItem miCancel;
        private System.Windows.Forms.TabPage tabPage3;
        /// <summary>
        /// Created in the constructor rather than in InitializeComponent, so it is null until the
        /// constructor's last steps run.
        /// </summary>
        public PPM.Utils.DateTimePicker dtpProjectDue;
        private PPM.Data.DataEngine currentDatabase;
        /// <summary>
        /// Used both to fetch this project's plans and records and as the ProjectID stamped on new
        /// ones.
        /// </summary>
        private int currentProjectID;
        /// <summary>
        /// In-memory copy of this project's plans in the order the manager returns them; it is
        /// refetched after an add or delete, and patched in place after an edit.
        /// </summary>
        private PPM.Data.ProjectPlan[] allProjectPlans;
        private PPM.Data.ProjectStatusRecord[] allProjectStatusRecords;
        public System.Windows.Forms.TextBox txtProjectDescription;
        private System.Windows.Forms.ContextMenu cmenuEdit;
        private System.Windows.Forms.MenuItem miCut;
        private System.Windows.Forms.MenuItem miCopy;
        private System.Windows.Forms.MenuItem miPaste;
        private System.Windows.Forms.Button cmdProjectPlanPrev;
        private System.Windows.Forms.Button cmdProjectPlanNext;
        private System.Windows.Forms.Label lblProjectPlanRevision;
        private System.Windows.Forms.Label lblProjectPlanDate;
        private System.Windows.Forms.TextBox txtProjectPlanDescription;
        private System.Windows.Forms.Button cmdProjectPlanAdd;
        private System.Windows.Forms.Button cmdProjectPlanEdit;
        private System.Windows.Forms.Button cmdProjectPlanDelete;
        private System.Windows.Forms.MenuItem miInsertDate;
        private System.Windows.Forms.Button cmdProjectStatusRecordPrev;
        private System.Windows.Forms.Button cmdProjectStatusRecordNext;
        private System.Windows.Forms.Label lblProjectStatusRecordRevision;
        private System.Windows.Forms.Label lblProjectStatusRecordDate;
        private System.Windows.Forms.TextBox txtProjectStatusRecordDescription;
        private System.Windows.Forms.Button cmdProjectStatusRecordAdd;
        private System.Windows.Forms.Button cmdProjectStatusRecordEdit;
        private System.Windows.Forms.Button cmdProjectStatusRecordDelete;
        /// <summary>
        /// Both managers are built once in the constructor on currentDatabase and reused by every
        /// add, edit, delete and reload.
        /// </summary>
        private PPM.Data.ProjectPlanManager projectPlanManager;
        private PPM.Data.ProjectStatusRecordManager projectStatusRecordManager;
        /// <summary>
        /// Either -1 when there are no plans or a valid index into allProjectPlans;
        /// RefreshProjectPlansTab and the Edit and Delete handlers rely on this.
        /// </summary>
        private int currentProjectPlanIndex;
        private System.Windows.Forms.Label lblNewItemDescription;
        private System.Windows.Forms.TextBox txtItemDescription;
        /// <summary>
        /// Same rule as currentProjectPlanIndex, but for allProjectStatusRecords: -1 when the array
        /// is empty, otherwise a valid index.
        /// </summary>
        private int currentProjectStatusRecordIndex;
        private System.Windows.Forms.MenuItem menuItem1;
        /// <summary>
        /// 0 means the tabs are showing; 1 to 4 mean the shared editor is open for plan add, plan
        /// edit, record add or record edit, and frmEditProject_Closing reads this code to decide
        /// what to save.
        /// </summary>
        private int pseudoModalDialogState;
        /// <summary>
        /// Code of the text box that last got focus (0 name, 1 project description, 2 plan text, 3
        /// record text, 4 shared editor). It starts at 0, the int default, so it means
        /// txtProjectName until some box gets focus.
        /// </summary>
        private int ContextMenuSourceControl;

        /// <summary>
        /// The data engine and project ID must be valid before InitializeComponent's controls are
        /// filled, since both lists are loaded and shown here. The GotFocus handlers are attached
        /// because the context menu has no other way to know which text box it serves.
        /// </summary>
        public frmEditProject(PPM.Data.DataEngine de, int projectID)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Attach close event
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmEditProject_Closing);

            // Attach cmenuEdit popup event
            this.cmenuEdit.Popup += new EventHandler(this.cmenuEdit_Popup);

            // Attach control "gotfocus" events
            this.txtProjectName.GotFocus += new EventHandler(this.txtProjectName_GotFocus);
            this.txtProjectDescription.GotFocus += new EventHandler(this.txtProjectDescription_GotFocus);
            this.txtProjectPlanDescription.GotFocus += new EventHandler(this.txtProjectPlanDescription_GotFocus);
            this.txtProjectStatusRecordDescription.GotFocus += new EventHandler(this.txtProjectStatusRecordDescription_GotFocus);
            this.txtItemDescription.GotFocus += new EventHandler(this.txtItemDescription_GotFocus);

            // Setup currentdatabase and currentprojectID
            currentDatabase = de;
            currentProjectID = projectID;

            // Setup all project plans
            projectPlanManager = new PPM.Data.ProjectPlanManager(currentDatabase);
            // The plans are loaded before the index is set, because the index is derived from the
            // array length.
            allProjectPlans = projectPlanManager.GetAllProjectPlans(currentProjectID);
        
            // Set currentProjectPlanIndex
            if (allProjectPlans.Length != 0)
            {
                // Starts on the last entry. For example, with three plans the index is 2 and the
                // tab reads "Revision 3 of 3".
                currentProjectPlanIndex = allProjectPlans.Length - 1; // last
            }
            else
            {
                // The -1 sentinel makes RefreshProjectPlansTab show the empty state and hide every
                // button but Add.
                currentProjectPlanIndex = -1; // no project plans
            }

            // Refresh project plans tab
            this.RefreshProjectPlansTab();

            // Setup all project status records
            projectStatusRecordManager = new PPM.Data.ProjectStatusRecordManager(currentDatabase);
            // Status records go through the same load, index and refresh steps as the plans above.
            allProjectStatusRecords = projectStatusRecordManager.GetAllProjectStatusRecords(currentProjectID);

            // Set currentProjectStatusRecordIndex
            if (allProjectStatusRecords.Length != 0)
            {
                currentProjectStatusRecordIndex = allProjectStatusRecords.Length - 1; // last
            }
            else
            {
                currentProjectStatusRecordIndex = -1; // no project status records
            }

            // Refresh project status records tab
            this.RefreshProjectStatusRecordsTab();

            // Add date control
            this.dtpProjectDue = new PPM.Utils.DateTimePicker();
            // The picker takes the placeholder's location and size, so it sits where the designer
            // laid out the label. It starts at today's date until a caller sets Value.
            this.dtpProjectDue.Location = this.lblDueOnPlaceholder.Location;
            this.dtpProjectDue.Size = this.lblDueOnPlaceholder.Size;
            this.dtpProjectDue.Format = PPM.Utils.DateTimePickerFormat.Short;
            this.dtpProjectDue.Value = DateTime.Today;
            // The picker is added before the placeholder is removed, because removing the label
            // clears its Parent, and both lines reach the details tab through that Parent.
            this.lblDueOnPlaceholder.Parent.Controls.Add(this.dtpProjectDue);
            this.lblDueOnPlaceholder.Parent.Controls.Remove(this.lblDueOnPlaceholder);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmEditProject));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.txtProjectDescription = new System.Windows.Forms.TextBox();
            this.cmenuEdit = new System.Windows.Forms.ContextMenu();
            this.miCut = new System.Windows.Forms.MenuItem();
            this.miCopy = new System.Windows.Forms.MenuItem();
            this.miPaste = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.miInsertDate = new System.Windows.Forms.MenuItem();
            this.lblDueOnPlaceholder = new System.Windows.Forms.Label();
            this.cboProjectStatus = new System.Windows.Forms.ComboBox();
            this.txtProjectName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.cmdProjectPlanDelete = new System.Windows.Forms.Button();
            this.cmdProjectPlanEdit = new System.Windows.Forms.Button();
            this.cmdProjectPlanAdd = new System.Windows.Forms.Button();
            this.txtProjectPlanDescription = new System.Windows.Forms.TextBox();
            this.lblProjectPlanDate = new System.Windows.Forms.Label();
            this.lblProjectPlanRevision = new System.Windows.Forms.Label();
            this.cmdProjectPlanNext = new System.Windows.Forms.Button();
            this.cmdProjectPlanPrev = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.cmdProjectStatusRecordDelete = new System.Windows.Forms.Button();
            this.cmdProjectStatusRecordEdit = new System.Windows.Forms.Button();
            this.cmdProjectStatusRecordAdd = new System.Windows.Forms.Button();
            this.txtProjectStatusRecordDescription = new System.Windows.Forms.TextBox();
            this.lblProjectStatusRecordDate = new System.Windows.Forms.Label();
            this.lblProjectStatusRecordRevision = new System.Windows.Forms.Label();
            this.cmdProjectStatusRecordNext = new System.Windows.Forms.Button();
            this.cmdProjectStatusRecordPrev = new System.Windows.Forms.Button();
            this.menuMain = new System.Windows.Forms.MainMenu();
            this.miCancel = new System.Windows.Forms.MenuItem();
            this.lblNewItemDescription = new System.Windows.Forms.Label();
            this.txtItemDescription = new System.Windows.Forms.TextBox();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(240, 272);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.txtProjectDescription);
            this.tabPage1.Controls.Add(this.lblDueOnPlaceholder);
            this.tabPage1.Controls.Add(this.cboProjectStatus);
            this.tabPage1.Controls.Add(this.txtProjectName);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Location = new System.Drawing.Point(4, 4);
            this.tabPage1.Size = new System.Drawing.Size(232, 246);
            this.tabPage1.Text = "Details";
            // 
            // txtProjectDescription
            // 
            this.txtProjectDescription.ContextMenu = this.cmenuEdit;
            this.txtProjectDescription.Location = new System.Drawing.Point(56, 80);
            this.txtProjectDescription.Multiline = true;
            this.txtProjectDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtProjectDescription.Size = new System.Drawing.Size(168, 160);
            this.txtProjectDescription.Text = "";
            // 
            // cmenuEdit
            // 
            this.cmenuEdit.MenuItems.Add(this.miCut);
            this.cmenuEdit.MenuItems.Add(this.miCopy);
            this.cmenuEdit.MenuItems.Add(this.miPaste);
            this.cmenuEdit.MenuItems.Add(this.menuItem1);
            this.cmenuEdit.MenuItems.Add(this.miInsertDate);
            // 
            // miCut
            // 
            this.miCut.Text = "Cut";
            this.miCut.Click += new EventHandler(this.miCut_Click);
            // 
            // miCopy
            // 
            this.miCopy.Text = "Copy";
            this.miCopy.Click += new EventHandler(this.miCopy_Click);
            // 
            // miPaste
            // 
            this.miPaste.Text = "Paste";
            this.miPaste.Click += new EventHandler(this.miPaste_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "-";
            // 
            // miInsertDate
            // 
            this.miInsertDate.Text = "Insert Date";
            this.miInsertDate.Click += new EventHandler(this.miInsertDate_Click);
            // 
            // lblDueOnPlaceholder
            // 
            this.lblDueOnPlaceholder.Location = new System.Drawing.Point(56, 56);
            this.lblDueOnPlaceholder.Size = new System.Drawing.Size(168, 20);
            // 
            // cboProjectStatus
            // 
            this.cboProjectStatus.Location = new System.Drawing.Point(56, 32);
            this.cboProjectStatus.Size = new System.Drawing.Size(168, 22);
            // 
            // txtProjectName
            // 
            this.txtProjectName.ContextMenu = this.cmenuEdit;
            this.txtProjectName.Location = new System.Drawing.Point(56, 8);
            this.txtProjectName.Size = new System.Drawing.Size(168, 22);
            this.txtProjectName.Text = "";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(0, 32);
            this.label4.Size = new System.Drawing.Size(56, 20);
            this.label4.Text = "Status:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(0, 80);
            this.label3.Size = new System.Drawing.Size(56, 20);
            this.label3.Text = "Details:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(0, 56);
            this.label2.Size = new System.Drawing.Size(56, 20);
            this.label2.Text = "Due On:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Size = new System.Drawing.Size(48, 20);
            this.label1.Text = "Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.cmdProjectPlanDelete);
            this.tabPage2.Controls.Add(this.cmdProjectPlanEdit);
            this.tabPage2.Controls.Add(this.cmdProjectPlanAdd);
            this.tabPage2.Controls.Add(this.txtProjectPlanDescription);
            this.tabPage2.Controls.Add(this.lblProjectPlanDate);
            this.tabPage2.Controls.Add(this.lblProjectPlanRevision);
            this.tabPage2.Controls.Add(this.cmdProjectPlanNext);
            this.tabPage2.Controls.Add(this.cmdProjectPlanPrev);
            this.tabPage2.Location = new System.Drawing.Point(4, 4);
            this.tabPage2.Size = new System.Drawing.Size(232, 246);
            this.tabPage2.Text = "Plans";
            // 
            // cmdProjectPlanDelete
            // 
            this.cmdProjectPlanDelete.Location = new System.Drawing.Point(152, 224);
            this.cmdProjectPlanDelete.Size = new System.Drawing.Size(56, 20);
            this.cmdProjectPlanDelete.Text = "Delete";
            this.cmdProjectPlanDelete.Click += new EventHandler(this.cmdProjectPlanDelete_Click);
            // 
            // cmdProjectPlanEdit
            // 
            this.cmdProjectPlanEdit.Location = new System.Drawing.Point(88, 224);
            this.cmdProjectPlanEdit.Size = new System.Drawing.Size(56, 20);
            this.cmdProjectPlanEdit.Text = "Edit";
            this.cmdProjectPlanEdit.Click += new EventHandler(this.cmdProjectPlanEdit_Click);
            // 
            // cmdProjectPlanAdd
            // 
            this.cmdProjectPlanAdd.Location = new System.Drawing.Point(24, 224);
            this.cmdProjectPlanAdd.Size = new System.Drawing.Size(56, 20);
            this.cmdProjectPlanAdd.Text = "Add";
            this.cmdProjectPlanAdd.Click += new EventHandler(this.cmdProjectPlanAdd_Click);
            // 
            // txtProjectPlanDescription
            // 
            this.txtProjectPlanDescription.ContextMenu = this.cmenuEdit;
            this.txtProjectPlanDescription.Location = new System.Drawing.Point(0, 56);
            this.txtProjectPlanDescription.Multiline = true;
            this.txtProjectPlanDescription.ReadOnly = true;
            this.txtProjectPlanDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtProjectPlanDescription.Size = new System.Drawing.Size(232, 160);
            this.txtProjectPlanDescription.Text = "";
            // 
            // lblProjectPlanDate
            // 
            this.lblProjectPlanDate.Location = new System.Drawing.Point(32, 32);
            this.lblProjectPlanDate.Size = new System.Drawing.Size(168, 20);
            // 
            // lblProjectPlanRevision
            // 
            this.lblProjectPlanRevision.Location = new System.Drawing.Point(32, 8);
            this.lblProjectPlanRevision.Size = new System.Drawing.Size(168, 20);
            this.lblProjectPlanRevision.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cmdProjectPlanNext
            // 
            this.cmdProjectPlanNext.Location = new System.Drawing.Point(200, 8);
            this.cmdProjectPlanNext.Size = new System.Drawing.Size(24, 20);
            this.cmdProjectPlanNext.Text = ">";
            this.cmdProjectPlanNext.Click += new EventHandler(this.cmdProjectPlanNext_Click);
            // 
            // cmdProjectPlanPrev
            // 
            this.cmdProjectPlanPrev.Location = new System.Drawing.Point(8, 8);
            this.cmdProjectPlanPrev.Size = new System.Drawing.Size(24, 20);
            this.cmdProjectPlanPrev.Text = "<";
            this.cmdProjectPlanPrev.Click += new EventHandler(this.cmdProjectPlanPrev_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.cmdProjectStatusRecordDelete);
            this.tabPage3.Controls.Add(this.cmdProjectStatusRecordEdit);
            this.tabPage3.Controls.Add(this.cmdProjectStatusRecordAdd);
            this.tabPage3.Controls.Add(this.txtProjectStatusRecordDescription);
            this.tabPage3.Controls.Add(this.lblProjectStatusRecordDate);
            this.tabPage3.Controls.Add(this.lblProjectStatusRecordRevision);
            this.tabPage3.Controls.Add(this.cmdProjectStatusRecordNext);
            this.tabPage3.Controls.Add(this.cmdProjectStatusRecordPrev);
            this.tabPage3.Location = new System.Drawing.Point(4, 4);
            this.tabPage3.Size = new System.Drawing.Size(232, 246);
            this.tabPage3.Text = "Status Records";
            // 
            // cmdProjectStatusRecordDelete
            // 
            this.cmdProjectStatusRecordDelete.Location = new System.Drawing.Point(152, 224);
            this.cmdProjectStatusRecordDelete.Size = new System.Drawing.Size(56, 20);
            this.cmdProjectStatusRecordDelete.Text = "Delete";
            this.cmdProjectStatusRecordDelete.Click += new EventHandler(this.cmdProjectStatusRecordDelete_Click);
            // 
            // cmdProjectStatusRecordEdit
            // 
            this.cmdProjectStatusRecordEdit.Location = new System.Drawing.Point(88, 224);
            this.cmdProjectStatusRecordEdit.Size = new System.Drawing.Size(56, 20);
            this.cmdProjectStatusRecordEdit.Text = "Edit";
            this.cmdProjectStatusRecordEdit.Click += new EventHandler(this.cmdProjectStatusRecordEdit_Click);
            // 
            // cmdProjectStatusRecordAdd
            // 
            this.cmdProjectStatusRecordAdd.Location = new System.Drawing.Point(24, 224);
            this.cmdProjectStatusRecordAdd.Size = new System.Drawing.Size(56, 20);
            this.cmdProjectStatusRecordAdd.Text = "Add";
            this.cmdProjectStatusRecordAdd.Click += new EventHandler(this.cmdProjectStatusRecordAdd_Click);
            // 
            // txtProjectStatusRecordDescription
            // 
            this.txtProjectStatusRecordDescription.ContextMenu = this.cmenuEdit;
            this.txtProjectStatusRecordDescription.Location = new System.Drawing.Point(0, 56);
            this.txtProjectStatusRecordDescription.Multiline = true;
            this.txtProjectStatusRecordDescription.ReadOnly = true;
            this.txtProjectStatusRecordDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtProjectStatusRecordDescription.Size = new System.Drawing.Size(232, 160);
            this.txtProjectStatusRecordDescription.Text = "";
            // 
            // lblProjectStatusRecordDate
            // 
            this.lblProjectStatusRecordDate.Location = new System.Drawing.Point(32, 32);
            this.lblProjectStatusRecordDate.Size = new System.Drawing.Size(168, 20);
            this.lblProjectStatusRecordDate.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblProjectStatusRecordRevision
            // 
            this.lblProjectStatusRecordRevision.Location = new System.Drawing.Point(32, 8);
            this.lblProjectStatusRecordRevision.Size = new System.Drawing.Size(168, 20);
            this.lblProjectStatusRecordRevision.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cmdProjectStatusRecordNext
            // 
            this.cmdProjectStatusRecordNext.Location = new System.Drawing.Point(200, 8);
            this.cmdProjectStatusRecordNext.Size = new System.Drawing.Size(24, 20);
            this.cmdProjectStatusRecordNext.Text = ">";
            this.cmdProjectStatusRecordNext.Click += new EventHandler(this.cmdProjectStatusRecordNext_Click);
            // 
            // cmdProjectStatusRecordPrev
            // 
            this.cmdProjectStatusRecordPrev.Location = new System.Drawing.Point(8, 8);
            this.cmdProjectStatusRecordPrev.Size = new System.Drawing.Size(24, 20);
            this.cmdProjectStatusRecordPrev.Text = "<";
            this.cmdProjectStatusRecordPrev.Click += new EventHandler(this.cmdProjectStatusRecordPrev_Click);
            // 
            // menuMain
            // 
            this.menuMain.MenuItems.Add(this.miCancel);
            // 
            // miCancel
            // 
            this.miCancel.Text = "Cancel";
            this.miCancel.Click += new EventHandler(this.miCancel_Click);
            // 
            // lblNewItemDescription
            // 
            this.lblNewItemDescription.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblNewItemDescription.Size = new System.Drawing.Size(240, 20);
            this.lblNewItemDescription.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // txtItemDescription
            // 
            this.txtItemDescription.ContextMenu = this.cmenuEdit;
            this.txtItemDescription.Location = new System.Drawing.Point(0, 24);
            this.txtItemDescription.Multiline = true;
            this.txtItemDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtItemDescription.Size = new System.Drawing.Size(240, 248);
            this.txtItemDescription.Text = "";
            // 
            // frmEditProject
            // 
            this.ClientSize = this.tabControl1.Size;
            this.Font = new System.Drawing.Font("Tahoma", 8F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.txtItemDescription);
            this.Controls.Add(this.lblNewItemDescription);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.menuMain;
            this.Text = "PPM - Edit Project";
        }
        #endregion

        /// <summary>
        /// Rebuilds the plans tab from allProjectPlans and currentProjectPlanIndex, and must be
        /// called after either changes. The Add button is never hidden here, so a plan can always
        /// be added.
        /// </summary>
        private void RefreshProjectPlansTab()
        {
            if (currentProjectPlanIndex == -1)
            {
                // Empty state: the description box, navigation, Edit and Delete are all hidden, so
                // no handler can index the empty array.
                this.lblProjectPlanRevision.Text = "No project plans";
                this.lblProjectPlanDate.Text = "";

                this.txtProjectPlanDescription.Visible = false;
                this.cmdProjectPlanPrev.Visible = false;
                this.cmdProjectPlanNext.Visible = false;
                this.cmdProjectPlanEdit.Visible = false;
                this.cmdProjectPlanDelete.Visible = false;
            }
            else
            {
                // Shows a 1-based position. For example, index 1 in a three-entry array reads
                // "Revision 2 of 3".
                this.lblProjectPlanRevision.Text = String.Format("Revision {0} of {1}",
                    currentProjectPlanIndex + 1, allProjectPlans.Length);
                // The "d" format is the short date pattern of the current culture.
                this.lblProjectPlanDate.Text = String.Format("Created on {0}",
                    allProjectPlans[currentProjectPlanIndex].ProjectPlanDate.ToString("d"));

                this.txtProjectPlanDescription.Visible = true;
                this.txtProjectPlanDescription.Text =
                    allProjectPlans[currentProjectPlanIndex].ProjectPlanDescription;

                // Prev is hidden on the first entry and Next on the last, so the Prev and Next
                // handlers, which do no bounds check, cannot move the index out of range. With a
                // single entry both are hidden.
                if (currentProjectPlanIndex != 0)
                {
                    this.cmdProjectPlanPrev.Visible = true;
                }
                else
                {
                    this.cmdProjectPlanPrev.Visible = false;
                }
                if (currentProjectPlanIndex != (allProjectPlans.Length - 1))
                {
                    this.cmdProjectPlanNext.Visible = true;
                }
                else
                {
                    this.cmdProjectPlanNext.Visible = false;
                }

                this.cmdProjectPlanEdit.Visible = true;
                this.cmdProjectPlanDelete.Visible = true;
            }
        }

        /// <summary>
        /// Mirrors RefreshProjectPlansTab for status records, using allProjectStatusRecords and
        /// currentProjectStatusRecordIndex.
        /// </summary>
        private void RefreshProjectStatusRecordsTab()
        {
            if (currentProjectStatusRecordIndex == -1)
            {
                this.lblProjectStatusRecordRevision.Text = "No status records";
                this.lblProjectStatusRecordDate.Text = "";

                this.txtProjectStatusRecordDescription.Visible = false;
                this.cmdProjectStatusRecordPrev.Visible = false;
                this.cmdProjectStatusRecordNext.Visible = false;
                this.cmdProjectStatusRecordEdit.Visible = false;
                this.cmdProjectStatusRecordDelete.Visible = false;
            }
            else
            {
                this.lblProjectStatusRecordRevision.Text = String.Format("Revision {0} of {1}",
                    currentProjectStatusRecordIndex + 1, allProjectStatusRecords.Length);
                this.lblProjectStatusRecordDate.Text = String.Format("Created on {0}",
                    allProjectStatusRecords[currentProjectStatusRecordIndex].ProjectStatusRecordDate.ToString("d"));

                this.txtProjectStatusRecordDescription.Visible = true;
                this.txtProjectStatusRecordDescription.Text =
                    allProjectStatusRecords[currentProjectStatusRecordIndex].ProjectStatusRecordDescription;

                if (currentProjectStatusRecordIndex != 0)
                {
                    this.cmdProjectStatusRecordPrev.Visible = true;
                }
                else
                {
                    this.cmdProjectStatusRecordPrev.Visible = false;
                }
                // Next is hidden on the last record, for the same reason as in the plans tab.
                if (currentProjectStatusRecordIndex != (allProjectStatusRecords.Length - 1))
                {
                    this.cmdProjectStatusRecordNext.Visible = true;
                }
                else
                {
                    this.cmdProjectStatusRecordNext.Visible = false;
                }
                this.cmdProjectStatusRecordEdit.Visible = true;
                this.cmdProjectStatusRecordDelete.Visible = true;
            }
        }

        /// <summary>
        /// Opens the shared editor with empty text for a new plan. Hiding tabControl1 uncovers
        /// lblNewItemDescription and txtItemDescription, which share the form's client area.
        /// Nothing is saved here; state 1 tells frmEditProject_Closing to add the plan on the next
        /// close request.
        /// </summary>
        private void cmdProjectPlanAdd_Click(object sender, System.EventArgs e)
        {
            // Configure label
            this.lblNewItemDescription.Text = "Please enter new project plan:";

            // Configure edit control
            this.txtItemDescription.Text = "";

            // Deal with visibility
            this.tabControl1.Visible = false;

            // Register cancel and ok actions
            this.pseudoModalDialogState = 1; // 1 = cmdProjectPlanAdd.ok

            // Switch focus
            this.txtItemDescription.Focus();
        }

        /// <summary>
        /// Only reachable when a plan is shown, because Edit is hidden when the index is -1. The
        /// editor starts with the current plan's text, and state 2 makes the next close request
        /// save it.
        /// </summary>
        private void cmdProjectPlanEdit_Click(object sender, System.EventArgs e)
        {
            // Configure label
            this.lblNewItemDescription.Text = "Please modify project plan:";

            // Configrue edit control
            this.txtItemDescription.Text = allProjectPlans[currentProjectPlanIndex].ProjectPlanDescription;

            // Deal with visibility
            this.tabControl1.Visible = false;

            // Register cancel and ok actions
            this.pseudoModalDialogState = 2; // 2 = cmdProjectPlanEdit.ok

            // Switch focus
            this.txtItemDescription.Focus();
        }

        /// <summary>
        /// Cancel is the default button, so only an explicit Yes deletes. After the delete the list
        /// is refetched and the index moves to the last entry. If the deleted plan was the only
        /// one, Length - 1 gives -1 and the refresh shows the empty state.
        /// </summary>
        private void cmdProjectPlanDelete_Click(object sender, System.EventArgs e)
        {
            // Confirm deletion
            if (MessageBox.Show("Are you sure you want to delete the project plan?", 
                "PPM - Delete Project Plan", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button3) == DialogResult.Yes)
            { // user sure
                // Delete
                this.projectPlanManager.Delete(allProjectPlans[currentProjectPlanIndex].ProjectPlanID);
                // Reload project plans
                allProjectPlans = projectPlanManager.GetAllProjectPlans(currentProjectID);
                // Move to last project plan 
                currentProjectPlanIndex = allProjectPlans.Length - 1;
                // Refresh
                this.RefreshProjectPlansTab();
            }
        }

        /// <summary>
        /// Same flow as adding a plan, with state 3, so the close handler creates a status record
        /// instead.
        /// </summary>
        private void cmdProjectStatusRecordAdd_Click(object sender, System.EventArgs e)
        {
            // Configure label
            this.lblNewItemDescription.Text = "Please enter new status record:";

            // Configure edit control
            this.txtItemDescription.Text = "";

            // Deal with visibility
            this.tabControl1.Visible = false;

            // Register cancel and ok actions
            this.pseudoModalDialogState = 3; // 3 = cmdProjectStatusRecordAdd.ok

            // Switch focus
            this.txtItemDescription.Focus();
        }

        /// <summary>
        /// Only reachable when a record is shown, since Edit is hidden otherwise. It loads the
        /// current record's text and sets state 4.
        /// </summary>
        private void cmdProjectStatusRecordEdit_Click(object sender, System.EventArgs e)
        {
            // Configure label
            this.lblNewItemDescription.Text = "Please modify project status:";

            // Configrue edit control
            this.txtItemDescription.Text = 
                allProjectStatusRecords[currentProjectStatusRecordIndex].ProjectStatusRecordDescription;

            // Deal with visibility
            this.tabControl1.Visible = false;

            // Register cancel and ok actions
            this.pseudoModalDialogState = 4; // 4 = cmdProjectStatusRecordEdit.ok

            // Switch focus
            this.txtItemDescription.Focus();
        }

        /// <summary>
        /// Follows the plan delete: on Yes it deletes by ID, refetches, and jumps to the last
        /// record, or to -1 when none remain.
        /// </summary>
        private void cmdProjectStatusRecordDelete_Click(object sender, System.EventArgs e)
        {
            // Confirm deletion
            if (MessageBox.Show("Are you sure you want to delete the project status record?",
                "PPM - Delete Project Status Record", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button3) == DialogResult.Yes)
            { // user sure
                // Delete
                this.projectStatusRecordManager.Delete(
                    allProjectStatusRecords[currentProjectStatusRecordIndex].ProjectStatusRecordID);
                // Reload project status records
                allProjectStatusRecords = projectStatusRecordManager.GetAllProjectStatusRecords(currentProjectID);
                // Move to last project status record 
                currentProjectStatusRecordIndex = allProjectStatusRecords.Length - 1;
                // Refresh
                this.RefreshProjectStatusRecordsTab();
            }
        }

        /// <summary>
        /// Acts as the commit point for the shared editor. Any close request while the state is
        /// nonzero saves per the state code, then cancels the close, shows the tabs again and
        /// resets the state to 0. A close with state 0 passes through untouched.
        /// </summary>
        private void frmEditProject_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Not in pseudo modal dialog, allow close
            if (this.pseudoModalDialogState == 0)
            {
                // No pending edit, so e.Cancel stays false and the form closes.
                return;
            }

            PPM.Data.ProjectPlan pp;
            PPM.Data.ProjectStatusRecord ps;

            switch (this.pseudoModalDialogState)
            {
                // The new plan is dated today and saved. The list is then refetched rather than
                // appended locally, so the array matches what the manager returns, and the view
                // jumps to the last entry.
                case 1: // 1 = cmdProjectPlanAdd.ok
                    pp = new PPM.Data.ProjectPlan();
                    pp.ProjectID = this.currentProjectID;
                    pp.ProjectPlanDate = DateTime.Today;
                    pp.ProjectPlanDescription = this.txtItemDescription.Text;
                    this.projectPlanManager.AddNew(pp);

                    // Load up project plan array
                    this.allProjectPlans = this.projectPlanManager.GetAllProjectPlans(this.currentProjectID);
                    // Move to last project plan
                    this.currentProjectPlanIndex = this.allProjectPlans.Length - 1;

                    this.RefreshProjectPlansTab();
                    break;
                // The stored plan is reloaded by ID and only its description is changed before
                // Update. The cached array entry and the visible box are then patched directly, so
                // the index and the other cached entries stay as they were, with no refetch.
                case 2: // 2 = cmdProjectPlanEdit.ok
                    // Load current project plan
                    pp = 
                      this.projectPlanManager.Load(this.allProjectPlans[this.currentProjectPlanIndex].ProjectPlanID);
                    // Update description
                    pp.ProjectPlanDescription = 
                        this.txtItemDescription.Text;
                    // Save
                    this.projectPlanManager.Update(pp);
                    // Update description in memory
                    this.allProjectPlans[this.currentProjectPlanIndex].ProjectPlanDescription = 
                        this.txtItemDescription.Text;
                    // Update display
                    this.txtProjectPlanDescription.Text = this.txtItemDescription.Text;
                    break;
                // Mirrors case 1 for a status record: it creates the record dated today, saves it,
                // refetches the list and jumps to the last entry.
                case 3: // 3 = cmdProjectStatusRecordAdd.ok
                    ps = new PPM.Data.ProjectStatusRecord();
                    ps.ProjectID = this.currentProjectID;
                    ps.ProjectStatusRecordDate = DateTime.Today;
                    ps.ProjectStatusRecordDescription = this.txtItemDescription.Text;
                    this.projectStatusRecordManager.AddNew(ps);

                    // Load up project status record array
                    this.allProjectStatusRecords = this.projectStatusRecordManager.GetAllProjectStatusRecords(this.currentProjectID);
                    // Move to last project status record
                    this.currentProjectStatusRecordIndex = this.allProjectStatusRecords.Length - 1;
                    this.RefreshProjectStatusRecordsTab();
                    break;
                // Mirrors case 2 for a status record: it reloads by ID, updates only the
                // description, then patches the cache and the visible text.
                case 4: // 4 = cmdProjectStatusRecordEdit.ok
                    // Load current project status record
                    ps =
                        this.projectStatusRecordManager.Load(this.allProjectStatusRecords[this.currentProjectStatusRecordIndex].ProjectStatusRecordID);
                    // Update description
                    ps.ProjectStatusRecordDescription =
                        this.txtItemDescription.Text;
                    // Save
                    this.projectStatusRecordManager.Update(ps);
                    // Update description in memory
                    this.allProjectStatusRecords[this.currentProjectStatusRecordIndex].ProjectStatusRecordDescription =
                        this.txtItemDescription.Text;
                    // Update display
                    this.txtProjectStatusRecordDescription.Text = this.txtItemDescription.Text;
                    break;
            }

            // Prepare to cancel close event
            e.Cancel = true;

            // Switch visibility back
            this.tabControl1.Visible = true;

            // Reset pseudoModalDialogState
            this.pseudoModalDialogState = 0;
        }

        /// <summary>
        /// This menu item does two jobs. While the editor is open it returns to the tabs and drops
        /// the typed text, and nothing is saved because the state is already 0 before any close.
        /// Otherwise it closes the form with a Cancel result.
        /// </summary>
        private void miCancel_Click(object sender, System.EventArgs e)
        {
            if (pseudoModalDialogState != 0)
            {
                // Switch visibility back
                this.tabControl1.Visible = true;

                // Reset pseudoModalDialogState
                this.pseudoModalDialogState = 0;
            }
            else
            { // Close down dialog
                // Close raises Closing with the state at 0, so frmEditProject_Closing lets the
                // close go through.
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        /// <summary>
        /// No bounds check here: RefreshProjectPlansTab hides Prev on index 0, so this button is
        /// never shown when decrementing would reach -1.
        /// </summary>
        private void cmdProjectPlanPrev_Click(object sender, System.EventArgs e)
        {
            currentProjectPlanIndex--;
            RefreshProjectPlansTab();
        }

        /// <summary>
        /// Likewise, Next is hidden on the last index, so incrementing never passes Length - 1.
        /// </summary>
        private void cmdProjectPlanNext_Click(object sender, System.EventArgs e)
        {
            currentProjectPlanIndex++;
            RefreshProjectPlansTab();
        }
        /// <summary>
        /// Relies on RefreshProjectStatusRecordsTab hiding Prev at index 0.
        /// </summary>
        private void cmdProjectStatusRecordPrev_Click(object sender, System.EventArgs e)
        {
            currentProjectStatusRecordIndex--;
            RefreshProjectStatusRecordsTab();
        }

        /// <summary>
        /// Relies on RefreshProjectStatusRecordsTab hiding Next at the last index.
        /// </summary>
        private void cmdProjectStatusRecordNext_Click(object sender, System.EventArgs e)
        {
            currentProjectStatusRecordIndex++;
            RefreshProjectStatusRecordsTab();
        }

        /// <summary>
        /// Each GotFocus handler below records its box's code, and the menu handlers switch on that
        /// code to pick the target box.
        /// </summary>
        private void txtProjectName_GotFocus(object sender, EventArgs e)
        {
            this.ContextMenuSourceControl = 0;
        }

        private void txtProjectDescription_GotFocus(object sender, EventArgs e)
        {
            this.ContextMenuSourceControl = 1;
        }

        private void txtProjectPlanDescription_GotFocus(object sender, EventArgs e)
        {
            this.ContextMenuSourceControl = 2;
        }

        private void txtProjectStatusRecordDescription_GotFocus(object sender, System.EventArgs e)
        {
            this.ContextMenuSourceControl = 3;
        }

        private void txtItemDescription_GotFocus(object sender, System.EventArgs e)
        {
            this.ContextMenuSourceControl = 4;
        }
        
        /// <summary>
        /// Passes the menu and the recorded text box to Clipboard.OnMenuPopup just before the menu
        /// shows. A code outside 0 to 4 matches no case and does nothing.
        /// </summary>
        private void cmenuEdit_Popup(object sender, EventArgs e)
        {
            switch (this.ContextMenuSourceControl)
            {
                case 0:
                    PPM.Utils.Clipboard.OnMenuPopup(this.cmenuEdit, this.txtProjectName);
                    break;
                case 1:
                    PPM.Utils.Clipboard.OnMenuPopup(this.cmenuEdit, this.txtProjectDescription);
                    break;
                case 2:
                    PPM.Utils.Clipboard.OnMenuPopup(this.cmenuEdit, this.txtProjectPlanDescription);
                    break;
                case 3:
                    PPM.Utils.Clipboard.OnMenuPopup(this.cmenuEdit, this.txtProjectStatusRecordDescription);
                    break;
                case 4:
                    PPM.Utils.Clipboard.OnMenuPopup(this.cmenuEdit, this.txtItemDescription);
                    break;
            }
        }

        /// <summary>
        /// Sends Cut to the text box recorded by the last GotFocus, using the same 0 to 4 mapping
        /// as the popup handler.
        /// </summary>
        private void miCut_Click(object sender, EventArgs e)
        {
            switch (this.ContextMenuSourceControl)
            {
                case 0:
                    PPM.Utils.Clipboard.EditMenuCut(this.txtProjectName);
                    break;
                case 1:
                    PPM.Utils.Clipboard.EditMenuCut(this.txtProjectDescription);
                    break;
                case 2:
                    PPM.Utils.Clipboard.EditMenuCut(this.txtProjectPlanDescription);
                    break;
                case 3:
                    PPM.Utils.Clipboard.EditMenuCut(this.txtProjectStatusRecordDescription);
                    break;
                case 4:
                    PPM.Utils.Clipboard.EditMenuCut(this.txtItemDescription);
                    break;
            }
        }

        /// <summary>
        /// Sends Copy to the box recorded in ContextMenuSourceControl, using the same mapping.
        /// </summary>
        private void miCopy_Click(object sender, EventArgs e)
        {
            switch (this.ContextMenuSourceControl)
            {
                case 0:
                    PPM.Utils.Clipboard.EditMenuCopy(this.txtProjectName);
                    break;
                case 1:
                    PPM.Utils.Clipboard.EditMenuCopy(this.txtProjectDescription);
                    break;
                case 2:
                    PPM.Utils.Clipboard.EditMenuCopy(this.txtProjectPlanDescription);
                    break;
                case 3:
                    PPM.Utils.Clipboard.EditMenuCopy(this.txtProjectStatusRecordDescription);
                    break;
                case 4:
                    PPM.Utils.Clipboard.EditMenuCopy(this.txtItemDescription);
                    break;
            }
         }

        /// <summary>
        /// Sends Paste to the recorded box. That box can be one of the tab description boxes, which
        /// the designer sets to ReadOnly.
        /// </summary>
        private void miPaste_Click(object sender, EventArgs e)
        {
            switch (this.ContextMenuSourceControl)
            {
                case 0:
                    PPM.Utils.Clipboard.EditMenuPaste(this.txtProjectName);
                    break;
                case 1:
                    PPM.Utils.Clipboard.EditMenuPaste(this.txtProjectDescription);
                    break;
                case 2:
                    PPM.Utils.Clipboard.EditMenuPaste(this.txtProjectPlanDescription);
                    break;
                case 3:
                    PPM.Utils.Clipboard.EditMenuPaste(this.txtProjectStatusRecordDescription);
                    break;
                case 4:
                    PPM.Utils.Clipboard.EditMenuPaste(this.txtItemDescription);
                    break;
            }
        }

        /// <summary>
        /// Sends Insert Date to the recorded box through Clipboard.EditMenuInsertDate, with the
        /// same 0 to 4 routing as the other menu items.
        /// </summary>
        private void miInsertDate_Click(object sender, EventArgs e)
        {
            switch (this.ContextMenuSourceControl)
            {
                case 0:
                    PPM.Utils.Clipboard.EditMenuInsertDate(this.txtProjectName);
                    break;
                case 1:
                    PPM.Utils.Clipboard.EditMenuInsertDate(this.txtProjectDescription);
                    break;
                case 2:
                    PPM.Utils.Clipboard.EditMenuInsertDate(this.txtProjectPlanDescription);
                    break;
                case 3:
                    PPM.Utils.Clipboard.EditMenuInsertDate(this.txtProjectStatusRecordDescription);
                    break;
                case 4:
                    PPM.Utils.Clipboard.EditMenuInsertDate(this.txtItemDescription);
                    break;
            }
        }
    }
}
