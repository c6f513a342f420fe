using System;
using System.Windows.Forms;

namespace TabbedControls
{
    /// <summary>
    /// Asks for a new name for one column of a TabbedGrid; ColumnName holds the text when OK closes it.
    /// </summary>
    public partial class FormRenameColumn : Form
    {
        public string ColumnName { get { return tbxName.Text.Trim(); } }

        public FormRenameColumn(TabbedGrid tbg, int iColumn)
        {
            InitializeComponent();
            tbxName.Text = tbg.Grid.Columns[iColumn].HeaderText;
            tbxName.SelectAll();
        }
    }
}
