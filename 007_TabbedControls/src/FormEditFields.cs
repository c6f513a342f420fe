/*
 * Edits a FieldMap in a dialog. Its fields are listed in order and can be renamed, retyped, added,
 * deleted and reordered by drag and drop, and OK builds a new FieldMap from the final list order.
 * Selecting a field copies its name and type into the editors, and editing either sets a flag that
 * enables Add and Save. The cFiddle counter is raised while code updates controls so that their
 * change handlers return early. cChanges counts edits so that OK reports Cancel when nothing
 * changed, and fieldsDragDropData carries drag state from MouseDown through MouseMove and DragDrop
 * to MouseUp.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using TabbedDataHandler;

namespace TabbedControls
{
  public partial class FormEditFields : Form
  {
    #region Nested structs and classes

    /// <summary>
    /// Combo box item that pairs a data type with its FieldTypeBase. The combo shows ShortName, and
    /// SyncControlsToSelectedField matches items by DataType.
    /// </summary>
    public class FieldTypeHolder
    {
      public FieldTypeBase Base { get; set; }
      public TabbedField.EDataType DataType { get; set; }

      public FieldTypeHolder(TabbedField.EDataType edt)
      {
        DataType = edt;
        Base = TabbedField.GetFieldType(DataType);
      }
      public override string ToString()
      {
        return Base.ShortName;
      }
    }
    /// <summary>
    /// List box item wrapping one FieldItem. SaveColumnChange swaps in a new Field, and ToString
    /// supplies the text the list shows.
    /// </summary>
    public class FieldHolder
    {
      public FieldItem Field { get; set; }

      public FieldHolder(FieldItem fld)
      {
        Field = fld;
      }
      public override string ToString()
      {
        return Field.Name;
      }
    }

    /// <summary>
    /// Drag state for the fields list. Indexes of -1 and an empty rectangle mean no press is
    /// pending.
    /// </summary>
    public struct LbxDragDropData
    {
      public int indexOriginal;
      public int indexNew;
      public Rectangle dragBoxFromMouseDown;
      public Point screenOffset;

      public void Reset()
      {
        indexOriginal = -1;
        indexNew = -1;
        dragBoxFromMouseDown = Rectangle.Empty;
        screenOffset = Point.Empty;
      }
      /// <summary>
      /// Tests only the rectangle, so a press on empty list space (index -1) still counts as not
      /// void.
      /// </summary>
      public bool IsVoid()
      {
        return dragBoxFromMouseDown == Rectangle.Empty;
      }
    }

    #endregion
    #region Instance variables

    /// <summary>
    /// Nesting counter, raised and lowered in pairs around code that sets control values, so that
    /// handlers skip programmatic changes.
    /// </summary>
    private int cFiddle;
    /// <summary>
    /// Counts adds, deletes, saves and moves; butnOK_Click turns zero into DialogResult.Cancel.
    /// </summary>
    private int cChanges;
    private bool bFieldNameChanged;
    private bool bFieldTypeChanged;
    private LbxDragDropData fieldsDragDropData;

    #endregion // Instance variables

    public FormEditFields(FieldMap map)
    {
      Map = map;
      InitializeComponent();
    }
    /// <summary>
    /// Holds the input map until OK replaces it with the map rebuilt from the list.
    /// </summary>
    public FieldMap Map { get; private set; }

    #region Utility functions

    private void ResetChanges()
    {
      bFieldTypeChanged = bFieldNameChanged = false;
    }

    /// <summary>
    /// Types load first so that selecting the first field during LoadFields can find its type in
    /// the combo.
    /// </summary>
    private void HandleLoad()
    {
      LoadFieldTypes();
      LoadFields();
      // Clears any change flag so Add starts disabled.
      FinishChanges();
      cChanges = 0;
    }

    /// <summary>
    /// Add needs an edited name or type, Save needs that plus a selected field, and Delete needs
    /// only a selected field.
    /// </summary>
    private void HandleActivation()
    {
      butnAdd.Enabled = bFieldNameChanged || bFieldTypeChanged;
      butnSaveField.Enabled = butnAdd.Enabled && lbxFields.SelectedItem != null;
      butnDelete.Enabled = lbxFields.SelectedItem != null;
    }

    /// <summary>
    /// Populates the selection list of field types.
    /// </summary>
    private void LoadFieldTypes()
    {
      // Suppresses the combo handler so that choosing the default item at index 0 doesn't mark the
      // type as changed; at least one data type is assumed.
      cFiddle++;
      cbxFieldType.BeginUpdate();
      cbxFieldType.Items.Clear();

      foreach (var eFieldType in TabbedField.EnumDataTypes())
      {
        FieldTypeHolder ftHolder = new FieldTypeHolder(eFieldType);
        cbxFieldType.Items.Add(ftHolder);
      };
      cbxFieldType.SelectedIndex = 0;

      cbxFieldType.EndUpdate();
      cFiddle--;
    }

    private void FinishChanges()
    {
      ResetChanges();
      HandleActivation();
    }

    /// <summary>
    /// Populates the selection list of fields.
    /// </summary>
    private void LoadFields()
    {
      cFiddle++;
      lbxFields.BeginUpdate();
      lbxFields.Items.Clear();

      foreach (var fld in Map)
      {
        FieldHolder fldholder = new FieldHolder(fld);
        lbxFields.Items.Add(fldholder);
      }
      lbxFields.EndUpdate();
      cFiddle--;
      // This selection comes after cFiddle is lowered, so the SelectedIndexChanged handler runs
      // and fills the editors from the first field.
      if (lbxFields.Items.Count > 0)
      {
        lbxFields.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// Copies the selected field into the editors under cFiddle so their handlers set no flags. The
    /// type is found by linear search; if none matches, the combo keeps its previous choice. With
    /// nothing selected, both editors are disabled.
    /// </summary>
    private void SyncControlsToSelectedField()
    {
      int iSelect = lbxFields.SelectedIndex;
      if (iSelect >= 0)
      {
        cFiddle++;
        FieldHolder fldholder = lbxFields.SelectedItem as FieldHolder;
        tbxFieldName.Text = fldholder.Field.Name;
        int iType = -1;
        for (int i = 0; i < cbxFieldType.Items.Count; i++)
        {
          if ((cbxFieldType.Items[i] as FieldTypeHolder).DataType == fldholder.Field.DataType)
          {
            iType = i;
            break;
          }
        }
        if (iType >= 0)
        {
          cbxFieldType.SelectedIndex = iType;
        }
        cFiddle--;
      }
      cbxFieldType.Enabled = iSelect >= 0;
      tbxFieldName.Enabled = iSelect >= 0;
      HandleActivation();
    }

    /// <summary>
    /// Either output stays null when its control has no selection.
    /// </summary>
    private void GetCurrentSelections(
      out FieldHolder hldfld, out FieldTypeHolder hldtyp)
    {
      hldfld = null;
      hldtyp = null;
      if (lbxFields.SelectedItem != null)
      {
        hldfld = lbxFields.SelectedItem as FieldHolder;
      }
      if (cbxFieldType.SelectedItem != null)
      {
        hldtyp = cbxFieldType.SelectedItem as FieldTypeHolder;
      }
    }
    /// <summary>
    /// Removes the item only from the list; Map is untouched until OK. Selection then jumps to the
    /// first remaining item, if any.
    /// </summary>
    private void DeleteColumn()
    {
      if (lbxFields.SelectedIndex < 0)
      {
        return;
      }
      int iSelect = lbxFields.SelectedIndex;
      lbxFields.Items.RemoveAt(iSelect);
      if (lbxFields.Items.Count > 0)
      {
        lbxFields.SelectedIndex = 0;
      }
      FinishChanges();
      cChanges++;
    }

    /// <summary>
    /// The primary field we were concerned with (e.g., Grid column) may
    /// already have been set, and we want to keep what was there. The
    /// general Field Name has been saved, and the Data Type (characterized
    /// in the nested class FieldTypeHolder) needs to be configured by creating 
    /// a new field definition for the appropriate class (e.g. IntField) 
    /// </summary>
    private void SaveColumnChange()
    {
      // Keeps the old field's grid columns and takes the name untrimmed, unlike AddColumn. Writing
      // the holder back to its slot makes the list redraw its text, and cFiddle stays raised
      // across that so list notifications don't re-enter the sync.
      cFiddle++;
      GetCurrentSelections(out FieldHolder holdfld, out FieldTypeHolder holdtype);
      FieldItem fldUpdate = FieldItem.Create(
        tbxFieldName.Text, holdtype.DataType, holdfld.Field.GridColumn,
        holdfld.Field.GridDisplayColumn);
      holdfld.Field = fldUpdate;
      lbxFields.Items[lbxFields.SelectedIndex] = holdfld;
      SyncControlsToSelectedField();
      // The saved edit is no longer pending, so the flags are cleared here.
      ResetChanges();
      cFiddle--;
      cChanges++;
      lbxFields.Refresh();
      HandleActivation();
    }
    private void AddColumn()
    {
      // Inserts just after the selection, or at the top when nothing is selected; with index 2
      // selected the new field lands at 3. It gets a trimmed name and no grid columns.
      int iInsert = lbxFields.SelectedIndex < 0 ? 0 : lbxFields.SelectedIndex + 1;
      GetCurrentSelections(out FieldHolder holdfld, out FieldTypeHolder holdtype);
      FieldHolder fldNew = new FieldHolder(
        FieldItem.Create(tbxFieldName.Text.Trim(), holdtype.DataType, FieldItem.Ungridded, FieldItem.Ungridded));
      lbxFields.Items.Insert(iInsert, fldNew);
      cChanges++;
      FinishChanges();
    }

    /// <summary>
    /// Instead of trying to delete, split or merge fields as the table is
    /// edited, just create an entirely new FieldMap object from the modified
    /// lbxFields.
    /// </summary>
    protected FieldMap RecreateMap()
    {
      // Copies each field into a new FieldItem and renumbers Index from list position, so a list
      // of three yields Index values 0, 1, 2 in displayed order.
      FieldMap fmRet = new FieldMap();
      for (int i = 0; i < lbxFields.Items.Count; i++)
      {
        FieldItem fldNew = new FieldItem((lbxFields.Items[i] as FieldHolder).Field);
        fldNew.Index = i;
        fmRet.Add(fldNew);
      }
      return fmRet;
    }
    #endregion // Utility functions

    #region Event handlers

    private void lbxFields_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (cFiddle > 0)
      {
        return;
      }
      SyncControlsToSelectedField();
    }

    private void cbxFieldTypes_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (cFiddle > 0)
      {
        return;
      }
      bFieldTypeChanged = true;
      HandleActivation();
    }

    private void butnOK_Click(object sender, EventArgs e)
    {
      Map = RecreateMap();
      // The map is rebuilt even when nothing changed, but the result is then Cancel.
      DialogResult = cChanges > 0 ? DialogResult.OK : DialogResult.Cancel;
    }

    private void butnCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
    }

    private void butnAdd_Click(object sender, EventArgs e)
    {
      AddColumn();
    }

    private void butnDelete_Click(object sender, EventArgs e)
    {
      DeleteColumn();
    }

    private void butnSaveField_Click(object sender, EventArgs e)
    {
      SaveColumnChange();
    }

    private void tbxFieldName_TextChanged(object sender, EventArgs e)
    {
      if (cFiddle > 0)
      {
        return;
      }
      bFieldNameChanged = true;
      HandleActivation();
    }

    private void FormEditFields_Load(object sender, EventArgs e)
    {
      HandleLoad();
    }
    /// <summary>
    /// Removes the working-area origin saved at drag start from the screen mouse position, then
    /// compares it with DesktopBounds.
    /// </summary>
    private bool IsMouseOffMainForm()
    {
      return (Control.MousePosition.X - fieldsDragDropData.screenOffset.X < this.DesktopBounds.Left)
            || (Control.MousePosition.X - fieldsDragDropData.screenOffset.X > this.DesktopBounds.Right)
            || (Control.MousePosition.Y - fieldsDragDropData.screenOffset.Y < this.DesktopBounds.Top)
            || (Control.MousePosition.Y - fieldsDragDropData.screenOffset.Y > this.DesktopBounds.Bottom);
    }
    /// <summary>
    /// indexNew was taken before removal, and inserting there after removal still lands the item at
    /// indexNew. Moving item 1 to 3 in a five-item list leaves four items, and inserting at 3 gives
    /// final index 3.
    /// </summary>
    private void HandleRelocateField()
    {
      this.lbxFields.BeginUpdate();
      if (lbxFields.Items[fieldsDragDropData.indexOriginal] is FieldHolder fldholder)
      {
        lbxFields.Items.RemoveAt(fieldsDragDropData.indexOriginal);
        lbxFields.Items.Insert(fieldsDragDropData.indexNew, fldholder);
      }
      this.lbxFields.EndUpdate();
      cChanges++;
    }

    /// <summary>
    /// Records the pressed item (-1 on empty space) and a drag-size box centred on the press; a
    /// drag starts only once the mouse leaves that box.
    /// </summary>
    private void lbxFields_MouseDown(object sender, MouseEventArgs e)
    {
      if (!(sender is ListBox lbx) || lbx != lbxFields || lbxFields.Items.Count < 1)
      {
        return;
      }
      fieldsDragDropData.Reset();
      fieldsDragDropData.indexOriginal = lbxFields.IndexFromPoint(e.X, e.Y);

      Size dragSize = SystemInformation.DragSize;
      fieldsDragDropData.dragBoxFromMouseDown
        = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
    }

    private void lbxFields_DragEnter(object sender, DragEventArgs e)
    {
      // Only a FieldHolder payload is accepted, and only as a move.
      e.Effect = e.Data.GetDataPresent(typeof(FieldHolder)) ? DragDropEffects.Move : DragDropEffects.None;
    }

    private void lbxFields_DragLeave(object sender, EventArgs e)
    {

    }

    private void lbxFields_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
    {
      // Leaving the form's bounds cancels the drag.
      if (!(sender is ListBox lbx) || lbx != lbxFields || IsMouseOffMainForm())
      {
        e.Action = DragAction.Cancel;
      }
    }

    private void lbxFields_DragDrop(object sender, DragEventArgs e)
    {
      if (!(sender is ListBox lbx) || lbx != lbxFields || !e.Data.GetDataPresent(typeof(FieldHolder)))
      {
        return;
      }
      object o = e.Data.GetData(typeof(FieldHolder));
      if (!(o is FieldHolder))
      {
        return;
      }
      // The drop point arrives in screen coordinates and is converted first. A drop below the last
      // item gives -1, which becomes the last index.
      fieldsDragDropData.indexNew = lbxFields.IndexFromPoint(lbxFields.PointToClient(new Point(e.X, e.Y)));
      if (fieldsDragDropData.indexNew < 0)
      {
        fieldsDragDropData.indexNew = lbxFields.Items.Count - 1;
      }
      if (fieldsDragDropData.indexNew != fieldsDragDropData.indexOriginal)
      {
        Trace.WriteLine($"Fields DragDrop: move item {fieldsDragDropData.indexOriginal} to location {fieldsDragDropData.indexNew}.");
        HandleRelocateField();
        // Selecting the moved item fires SelectedIndexChanged, which refills the editors.
        lbxFields.SelectedIndex = fieldsDragDropData.indexNew;
        HandleActivation();
      }
    }

    private void lbxFields_DragOver(object sender, DragEventArgs e)
    {
      DragDropEffects effect = DragDropEffects.None;
      if (e.Data.GetDataPresent(typeof(FieldHolder))
        && ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move))
      {
        effect = DragDropEffects.Move;
      }
      e.Effect = effect;
    }

    private void lbxFields_MouseMove(object sender, MouseEventArgs e)
    {
      // A move without the left button held, or without a press on an item, clears the state so a
      // later drag needs a fresh press.
      if ((fieldsDragDropData.IsVoid()) || (fieldsDragDropData.indexOriginal < 0)
        || ((e.Button & MouseButtons.Left) != MouseButtons.Left))
      {
        fieldsDragDropData.Reset();
        return;
      }
      if (!fieldsDragDropData.dragBoxFromMouseDown.Contains(e.X, e.Y))
      {
        // Saved here for IsMouseOffMainForm. DoDragDrop then runs until the drop or cancel ends,
        // carrying the holder object itself.
        fieldsDragDropData.screenOffset = SystemInformation.WorkingArea.Location;
        var dragData = lbxFields.Items[fieldsDragDropData.indexOriginal];
        lbxFields.DoDragDrop(dragData, DragDropEffects.Move);
      }
    }

    private void lbxFields_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      // Selects the item under the pointer only when no drag state is pending.
      if (fieldsDragDropData.IsVoid())
      {
        int iItem = lbxFields.IndexFromPoint(e.Location);
        lbxFields.SelectedIndex = iItem;
      }
    }

    private void lbxFields_MouseUp(object sender, MouseEventArgs e)
    {
      // Clearing the state on release stops a later mouse move from starting a drag without a new
      // press.
      fieldsDragDropData.Reset();
    }

    #endregion // Event handlers
  }
}
