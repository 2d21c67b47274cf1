/*
 * Drives frmEditProject through its real controls on a temporary file, checking the screen and the
 * stored data. Open seeds project 1's plans through the data managers, then shows the form on the
 * same DataEngine. The helpers reach private controls by reflection, select a button's tab before
 * clicking it, and type into the item editor. Closing the form while the editor is up saves the
 * edit. The first Cancel leaves the editor and only a second Cancel ends the dialog. Results are
 * read back through a new DataEngine. Test parallelization is off for the assembly because the
 * edit menu tests share the system clipboard.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PPM.Tests
{
    /// <summary>
    /// The Edit Project dialog's jobs, through the real form, shown, on a real database file.
    /// </summary>
    public class EditProjectTests : IDisposable
    {
        private string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".xml");
        /// <summary>
        /// Set by Open; Dispose relies on every test calling Open first.
        /// </summary>
        private frmEditProject frm;

        public void Dispose()
        {
            this.frm.Dispose();
            File.Delete(this.fileName);
        }

        /// <summary>
        /// Stores the plans for project 1, then opens the dialog on project 1 and shows it.
        /// </summary>
        private void Open(params string[] plans)
        {
            // The seeding and the form share one engine, so the form sees the plans added just
            // before it opens.
            PPM.Data.DataEngine de = new PPM.Data.DataEngine(this.fileName);
            PPM.Data.ProjectPlanManager ppm = new PPM.Data.ProjectPlanManager(de);
            foreach (string description in plans)
            {
                PPM.Data.ProjectPlan pp = new PPM.Data.ProjectPlan();
                pp.ProjectID = 1;
                pp.ProjectPlanDate = new DateTime(2020, 1, 1);
                pp.ProjectPlanDescription = description;
                ppm.AddNew(pp);
            }
            // 1 is the project ID, the same one the plans were stored under.
            this.frm = new frmEditProject(de, 1);
            // Show returns at once, unlike ShowDialog, so the test keeps running against the
            // visible form.
            this.frm.Show();
        }

        private Control Get(string name)
        {
            return (Control)this.Field(name);
        }

        private object Field(string name)
        {
            // GetField returns null for a name it cannot find, so a renamed control makes this
            // line throw a NullReferenceException rather than return null.
            return typeof(frmEditProject).GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.frm);
        }

        /// <summary>
        /// Selects the button's tab, as a user would, and clicks it.
        /// </summary>
        private void Click(string name)
        {
            // The cast requires the button to sit directly on a tab page. PerformClick does
            // nothing for a button that cannot be selected, which is why its page is made the
            // selected tab first.
            Button button = (Button)this.Get(name);
            ((TabControl)this.Get("tabControl1")).SelectedTab = (TabPage)button.Parent;
            button.PerformClick();
        }

        /// <summary>
        /// Types into the item editor and asks the form to close, which is the editor's OK.
        /// </summary>
        private void Save(string text)
        {
            this.Get("txtItemDescription").Text = text;
            this.frm.Close();
        }

        private PPM.Data.ProjectPlan[] StoredPlans()
        {
            // A new engine reads the file, so only what the form actually wrote is returned.
            return new PPM.Data.ProjectPlanManager(new PPM.Data.DataEngine(this.fileName)).GetAllProjectPlans(1);
        }

        [Fact]
        public void OpensOnTheLastPlanOrTheEmptyView()
        {
            this.Open("A", "B");
            // With two plans, the dialog opens on the last one.
            Assert.Equal("Revision 2 of 2", this.Get("lblProjectPlanRevision").Text);
            Assert.Equal("B", this.Get("txtProjectPlanDescription").Text);
            // The form is disposed and the file deleted so that the second Open starts with no
            // plans at all.
            this.frm.Dispose();
            File.Delete(this.fileName);

            this.Open();
            Assert.Equal("No project plans", this.Get("lblProjectPlanRevision").Text);
            Assert.Equal("No status records", this.Get("lblProjectStatusRecordRevision").Text);
        }

        [Fact]
        public void AddedPlanIsStoredDatedTodayAndShownLast()
        {
            this.Open("A");
            this.Click("cmdProjectPlanAdd");
            // The tabs are hidden while the item editor is shown.
            Assert.False(this.Get("tabControl1").Visible);
            this.Save("New plan");

            Assert.True(this.frm.Visible);
            Assert.True(this.Get("tabControl1").Visible);
            Assert.Equal("Revision 2 of 2", this.Get("lblProjectPlanRevision").Text);
            PPM.Data.ProjectPlan[] plans = this.StoredPlans();
            Assert.Equal("New plan", plans[1].ProjectPlanDescription);
            // The added plan is dated today; the editor only supplies the description.
            Assert.Equal(DateTime.Today, plans[1].ProjectPlanDate);
        }

        [Fact]
        public void EditedPlanIsStoredAndTheRevisionStays()
        {
            this.Open("A", "B");
            // Moving from revision 2 to revision 1 makes Edit act on A.
            this.Click("cmdProjectPlanPrev");
            this.Click("cmdProjectPlanEdit");
            Assert.Equal("A", this.Get("txtItemDescription").Text);
            this.Save("A changed");

            Assert.Equal("Revision 1 of 2", this.Get("lblProjectPlanRevision").Text);
            Assert.Equal("A changed", this.Get("txtProjectPlanDescription").Text);
            Assert.Equal("A changed", this.StoredPlans()[0].ProjectPlanDescription);
            // Editing replaces the plan rather than adding one, so the count stays at 2.
            Assert.Equal(2, this.StoredPlans().Length);
        }

        [Fact]
        public void PrevAndNextMoveAndHideAtTheEnds()
        {
            this.Open("A", "B", "C");
            // Opens on 3 of 3, and Prev moves to 2 of 3.
            this.Click("cmdProjectPlanPrev");
            Assert.Equal("Revision 2 of 3", this.Get("lblProjectPlanRevision").Text);
            Assert.True(this.Get("cmdProjectPlanNext").Visible);

            this.Click("cmdProjectPlanPrev");
            Assert.Equal("A", this.Get("txtProjectPlanDescription").Text);
            // At the first revision, Prev is hidden.
            Assert.False(this.Get("cmdProjectPlanPrev").Visible);

            this.Click("cmdProjectPlanNext");
            // Two clicks on Next move from 1 of 3 to 3 of 3.
            this.Click("cmdProjectPlanNext");
            Assert.Equal("Revision 3 of 3", this.Get("lblProjectPlanRevision").Text);
            Assert.True(this.Get("cmdProjectPlanPrev").Visible);
            Assert.False(this.Get("cmdProjectPlanNext").Visible);
        }

        [Fact]
        public void CancelDiscardsTheEditorThenCancelsTheDialog()
        {
            this.Open("A");
            this.Click("cmdProjectPlanEdit");
            this.Get("txtItemDescription").Text = "discarded";
            // The first item of the form's main menu acts as Cancel.
            this.frm.Menu.MenuItems[0].PerformClick();

            // The first Cancel only leaves the editor: the tabs return, the stored text is
            // unchanged and the form stays open.
            Assert.True(this.Get("tabControl1").Visible);
            Assert.Equal("A", this.StoredPlans()[0].ProjectPlanDescription);
            Assert.True(this.frm.Visible);

            // With no editor open, Cancel ends the dialog.
            this.frm.Menu.MenuItems[0].PerformClick();
            Assert.Equal(DialogResult.Cancel, this.frm.DialogResult);
            Assert.False(this.frm.Visible);
        }

        [Fact]
        public void StatusRecordIsAddedAndEdited()
        {
            this.Open();
            this.Click("cmdProjectStatusRecordAdd");
            // Add and then Edit act on the same status record, so the file ends with one record
            // holding the edited text.
            this.Save("On track");
            this.Click("cmdProjectStatusRecordEdit");
            this.Save("Late");

            Assert.Equal("Revision 1 of 1", this.Get("lblProjectStatusRecordRevision").Text);
            PPM.Data.ProjectStatusRecord[] records = new PPM.Data.ProjectStatusRecordManager(
                new PPM.Data.DataEngine(this.fileName)).GetAllProjectStatusRecords(1);
            Assert.Single(records);
            Assert.Equal("Late", records[0].ProjectStatusRecordDescription);
        }

        /// <summary>
        /// Gives the box the focus, selects its text from start on, and clicks the edit menu's item.
        /// </summary>
        private void EditMenu(string box, int start, int item)
        {
            TextBox textBox = (TextBox)this.Get(box);
            textBox.Focus();
            // Selects from start to the end of the text; for example, start 4 on "Name moved"
            // selects " moved".
            textBox.Select(start, textBox.Text.Length - start);
            ((ContextMenu)this.Field("cmenuEdit")).MenuItems[item].PerformClick();
        }

        /// <summary>
        /// Cut, Copy, Paste and Insert Date: enabled or not.
        /// </summary>
        private static bool[] Enabled(ContextMenu menu)
        {
            // Item 3 is not read; positions 0, 1, 2 and 4 are Cut, Copy, Paste and Insert Date.
            return new bool[] { menu.MenuItems[0].Enabled, menu.MenuItems[1].Enabled, menu.MenuItems[2].Enabled, menu.MenuItems[4].Enabled };
        }

        [Fact]
        public void EditMenuPopupEnablesWhatCanActOnTheBox()
        {
            this.Open("A plan");
            // The same menu is later passed with the plan box, so what gets enabled depends on the
            // box argument, not on which box owns the menu.
            ContextMenu menu = this.frm.txtProjectName.ContextMenu;
            // The clipboard holds text, so Paste can be enabled.
            System.Windows.Forms.Clipboard.SetText("clip");
            this.frm.txtProjectName.Text = "Name";

            this.frm.txtProjectName.Select(0, 2);
            PPM.Utils.Clipboard.OnMenuPopup(menu, this.frm.txtProjectName);
            // A two-character selection in an editable box enables all four items.
            Assert.Equal(new bool[] { true, true, true, true }, Enabled(menu));

            this.frm.txtProjectName.Select(0, 0);
            PPM.Utils.Clipboard.OnMenuPopup(menu, this.frm.txtProjectName);
            // With an empty selection, Cut and Copy turn off, while Paste and Insert Date stay on.
            Assert.Equal(new bool[] { false, false, true, true }, Enabled(menu));

            TextBox plan = (TextBox)this.Get("txtProjectPlanDescription");
            plan.Select(0, 2);
            PPM.Utils.Clipboard.OnMenuPopup(menu, plan);
            // On the plan description box, only Copy is enabled even with text selected, so the
            // menu makes no changes there.
            Assert.Equal(new bool[] { false, true, false, false }, Enabled(menu));
        }

        [Fact]
        public void EditMenuCutAndPasteMoveTextBetweenBoxes()
        {
            this.Open();
            this.frm.txtProjectName.Text = "Name moved";
            // Cuts " moved" (from index 4 to the end) out of the name, then pastes it into the
            // empty description box.
            this.EditMenu("txtProjectName", 4, 0);
            this.EditMenu("txtProjectDescription", 0, 2);

            Assert.Equal("Name", this.frm.txtProjectName.Text);
            Assert.Equal(" moved", this.frm.txtProjectDescription.Text);
        }

        [Fact]
        public void EditMenuInsertDateReplacesTheSelection()
        {
            this.Open();
            this.frm.txtProjectDescription.Text = "Due xx";
            // Selects "xx" in "Due xx" and replaces it with today's date in the current culture's
            // short date format ("d").
            this.EditMenu("txtProjectDescription", 4, 4);

            Assert.Equal("Due " + DateTime.Today.ToString("d"), this.frm.txtProjectDescription.Text);
        }
    }
}
