using System;
using System.Windows.Forms;

namespace PPM.Utils
{
    /// <summary>
    /// Helpers behind an edit context menu whose items are, in order, Cut, Copy, Paste, a
    /// separator and Insert Date. Each acts on the text box it is given, through the system
    /// clipboard.
    /// </summary>
    public class Clipboard
    {
        /// <summary>
        /// Enables the items that can act on the box. A read-only box allows only Copy.
        /// </summary>
        public static void OnMenuPopup(System.Windows.Forms.ContextMenu menu, System.Windows.Forms.TextBox box)
        {
            bool hasSelection = box.SelectionLength > 0;

            // Cut and Copy need selected text
            menu.MenuItems[0].Enabled = hasSelection && !box.ReadOnly;
            menu.MenuItems[1].Enabled = hasSelection;

            // Paste needs text on the clipboard
            menu.MenuItems[2].Enabled = System.Windows.Forms.Clipboard.ContainsText() && !box.ReadOnly;

            // Insert Date
            menu.MenuItems[4].Enabled = !box.ReadOnly;
        }

        /// <summary>
        /// Moves the box's selected text to the clipboard.
        /// </summary>
        public static void EditMenuCut(System.Windows.Forms.TextBox box)
        {
            box.Cut();
        }

        /// <summary>
        /// Copies the box's selected text to the clipboard.
        /// </summary>
        public static void EditMenuCopy(System.Windows.Forms.TextBox box)
        {
            box.Copy();
        }

        /// <summary>
        /// Puts the clipboard's text in the box at the caret.
        /// </summary>
        public static void EditMenuPaste(System.Windows.Forms.TextBox box)
        {
            box.Paste();
        }

        /// <summary>
        /// Puts today's date, in the short date pattern, in the box at the caret.
        /// </summary>
        public static void EditMenuInsertDate(System.Windows.Forms.TextBox box)
        {
            box.SelectedText = DateTime.Today.ToString("d");
        }
    }
}
