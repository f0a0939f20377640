// Stand-in for the DevExpress TreeList (not served): a flat list of the bound rows, one node a row,
// shown in a WinForms DataGridView with the designer's visible columns. Only the members the forms use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        internal TreeListNode(DataRowView row) { Row = row; }
        internal DataRowView Row { get; }

        /// <summary>The row's value of a data field, with or without a column, matched case-insensitively.</summary>
        public object this[object fieldName] => Row.Row[fieldName.ToString()];
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        readonly TreeList owner;
        internal readonly List<TreeListNode> List = new List<TreeListNode>();
        internal TreeListNodes(TreeList owner) { this.owner = owner; }

        public int Count => List.Count;
        public TreeListNode FirstNode => List.Count > 0 ? List[0] : null;
        public void Clear() { owner.ClearNodes(); }
        public IEnumerator<TreeListNode> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return List.GetEnumerator(); }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowMoveToCustomizationForm { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
    }

    public class TreeListColumn : Component
    {
        public string Caption { get; set; } = "";
        public string FieldName { get; set; } = "";
        public string Name { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public int Width { get; set; } = 75;
        public RepositoryItem ColumnEdit { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
    }

    public class TreeListColumnCollection : List<TreeListColumn> { }
}

namespace DevExpress.XtraTreeList
{
    /// <summary>
    /// Any spot that is not a cell reports None here, while DevExpress has separate hit kinds for
    /// column headers, indicators and other parts.
    /// </summary>
    public enum HitInfoType { None, Cell }

    public class TreeListHitInfo
    {
        internal TreeListHitInfo(HitInfoType type) { HitInfoType = type; }
        public HitInfoType HitInfoType { get; }
    }

    public class CellValueChangedEventArgs : EventArgs
    {
        internal CellValueChangedEventArgs(TreeListColumn column, object value)
        {
            Column = column; Value = value;
        }
        public TreeListColumn Column { get; }
        public object Value { get; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    /// <summary>
    /// This NodeEventArgs carries no node, unlike DevExpress's, which has a Node property; handlers
    /// here read FocusedNode instead.
    /// </summary>
    public class NodeEventArgs : EventArgs { }

    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class TreeListOptionsBehavior { public bool Editable { get; set; } = true; }
    public class TreeListOptionsMenu { public bool EnableColumnMenu { get; set; } = true; public bool EnableFooterMenu { get; set; } = true; }
    public class TreeListOptionsSelection { public bool EnableAppearanceFocusedCell { get; set; } = true; }
    public class TreeListOptionsView { public bool ShowRoot { get; set; } = true; }

    public class TreeListMultiSelection : IEnumerable
    {
        readonly TreeList owner;
        internal readonly List<TreeListNode> List = new List<TreeListNode>();
        internal TreeListMultiSelection(TreeList owner) { this.owner = owner; }

        public int Count => List.Count;
        public TreeListNode this[int index] => List[index];
        public void Clear() { owner.Grid.ClearSelection(); }
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
    }

    public class TreeList : Control, ISupportInitialize
    {
        /// <summary>
        /// The grid that shows the nodes. It selects no row of its own accord: not when its window is
        /// made, it is bound, or it gets the focus.
        /// </summary>
        internal class NodeGrid : DataGridView
        {
            internal bool Entering;

            protected override void OnHandleCreated(EventArgs e) { Quietly(() => base.OnHandleCreated(e)); }
            protected override void OnBindingContextChanged(EventArgs e) { Quietly(() => base.OnBindingContextChanged(e)); }
            protected override void OnEnter(EventArgs e) { Quietly(() => base.OnEnter(e)); }
            protected override void OnGotFocus(EventArgs e) { Quietly(() => base.OnGotFocus(e)); }

            void Quietly(Action focus)
            {
                bool none = CurrentCell == null;
                Entering = true;
                focus();
                if (none) { CurrentCell = null; ClearSelection(); }
                Entering = false;
            }
        }

        internal readonly NodeGrid Grid = new NodeGrid
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, AllowUserToResizeRows = false,
            RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false,
            EditMode = DataGridViewEditMode.EditOnEnter, BackgroundColor = SystemColors.Window
        };
        readonly List<TreeListColumn> shown = new List<TreeListColumn>();
        IBindingList boundList;
        TreeListNode focused;
        bool filling;

        public TreeList()
        {
            Nodes = new TreeListNodes(this);
            Selection = new TreeListMultiSelection(this);
            Controls.Add(Grid);
            Grid.SelectionChanged += (s, e) => SyncSelection();
            Grid.CurrentCellChanged += (s, e) => SyncFocus();
            Grid.CellBeginEdit += (s, e) => e.Cancel = !CanEdit(shown[e.ColumnIndex]);
            Grid.CurrentCellDirtyStateChanged += (s, e) =>
            {
                if (Grid.IsCurrentCellDirty) Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            };
            Grid.CellValueChanged += GridCellValueChanged;
            Grid.DataError += (s, e) => e.ThrowException = false;
            Grid.MouseDown += (s, e) => OnMouseDown(e);
            Grid.MouseUp += (s, e) => OnMouseUp(e);
        }

        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        /// <summary>
        /// OptionsMenu, OptionsSelection and OptionsView are stored but never read in this stub, so
        /// the menu, focused-cell and root settings have no effect, unlike DevExpress.
        /// </summary>
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListNodes Nodes { get; }
        public TreeListMultiSelection Selection { get; }
        /// <summary>
        /// KeyFieldName is never read here, and every bound row becomes a top-level node without
        /// children, while DevExpress builds its tree from the key and parent fields.
        /// </summary>
        public string KeyFieldName { get; set; }

        public event EventHandler SelectionChanged;
        public event NodeEventHandler AfterFocusNode;
        public event CellValueChangedEventHandler CellValueChanged;

        /// <summary>Binds a DataView or DataTable; every assignment rebuilds the nodes.</summary>
        public object DataSource
        {
            // The getter returns the bound list, which for a DataTable is its default DataView,
            // not the object that was assigned as DevExpress returns.
            get { return boundList; }
            set
            {
                if (boundList != null) boundList.ListChanged -= ListChanged;
                boundList = (value as IListSource)?.GetList() as IBindingList ?? value as IBindingList;
                if (boundList != null) boundList.ListChanged += ListChanged;
                Rebuild();
            }
        }

        public TreeListNode FocusedNode
        {
            get { return focused; }
            set
            {
                int index = value == null ? -1 : Nodes.List.IndexOf(value);
                if (index < 0) { Grid.CurrentCell = null; SyncFocus(); return; }
                if (shown.Count > 0) Grid.CurrentCell = Grid.Rows[index].Cells[0];
                Grid.Rows[index].Selected = true;
            }
        }

        public void BeginInit() { }
        /// <summary>
        /// Grid columns are built only here and on each DataSource assignment, so later changes to
        /// Columns stay hidden until a rebind, unlike DevExpress, where column changes show at
        /// once.
        /// </summary>
        public void EndInit() { BuildColumns(); }

        /// <summary>Commits an open editor, raising CellValueChanged when its value changed.</summary>
        public bool PostEditor()
        {
            return !Grid.IsCurrentCellInEditMode || Grid.EndEdit();
        }

        public void ClearNodes()
        {
            filling = true;
            Grid.Rows.Clear();
            Nodes.List.Clear();
            filling = false;
            SyncSelection();
            SyncFocus();
        }

        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            return new TreeListHitInfo(Grid.HitTest(pt.X, pt.Y).Type == DataGridViewHitTestType.Cell ? HitInfoType.Cell : HitInfoType.None);
        }

        void BuildColumns()
        {
            Grid.Columns.Clear();
            shown.Clear();
            shown.AddRange(Columns.Where(c => c.VisibleIndex >= 0).OrderBy(c => c.VisibleIndex));
            foreach (TreeListColumn column in shown)
            {
                List<string> choices = column.ColumnEdit?.Choices();
                DataGridViewColumn gridColumn;
                if (column.ColumnEdit is RepositoryItemCheckEdit)
                    gridColumn = new DataGridViewCheckBoxColumn();
                else if (choices != null && column.OptionsColumn.AllowEdit)
                {
                    var combo = new DataGridViewComboBoxColumn { DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing };
                    combo.Items.AddRange(choices.ToArray());
                    gridColumn = combo;
                }
                else
                    gridColumn = new DataGridViewTextBoxColumn();
                gridColumn.HeaderText = column.Caption;
                gridColumn.Width = column.Width;
                gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                gridColumn.ReadOnly = !(column.OptionsColumn.AllowEdit && choices != null);
                Grid.Columns.Add(gridColumn);
            }
        }

        void Rebuild()
        {
            filling = true;
            Grid.Rows.Clear();
            Nodes.List.Clear();
            BuildColumns();
            if (boundList != null)
                foreach (DataRowView row in boundList)
                {
                    var node = new TreeListNode(row);
                    Nodes.List.Add(node);
                    int index = Grid.Rows.Add();
                    Grid.Rows[index].Tag = node;
                    FillRow(Grid.Rows[index]);
                }
            Grid.CurrentCell = null;
            Grid.ClearSelection();
            filling = false;
            SyncSelection();
            SyncFocus();
        }

        void FillRow(DataGridViewRow gridRow)
        {
            bool wasFilling = filling;
            filling = true;
            var node = (TreeListNode)gridRow.Tag;
            for (int i = 0; i < shown.Count; i++)
            {
                object value = node[shown[i].FieldName];
                RepositoryItem editor = shown[i].ColumnEdit;
                var check = editor as RepositoryItemCheckEdit;
                gridRow.Cells[i].Value = check != null ? ValueCompare.SameValue(value, check.ValueChecked)
                    : editor != null ? editor.GetDisplayText(value) : (object)value.ToString();
            }
            filling = wasFilling;
        }

        void ListChanged(object sender, ListChangedEventArgs e)
        {
            if (filling) return;
            if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                DataGridViewRow gridRow = Grid.Rows.Cast<DataGridViewRow>()
                    .FirstOrDefault(r => ((TreeListNode)r.Tag).Row == boundList[e.NewIndex]);
                if (gridRow != null) FillRow(gridRow);
            }
            else if (e.ListChangedType == ListChangedType.ItemDeleted && e.NewIndex < Nodes.List.Count)
            {
                Nodes.List.RemoveAt(e.NewIndex);
                Grid.Rows.RemoveAt(e.NewIndex);
                SyncSelection();
            }
            else if (e.ListChangedType != ListChangedType.PropertyDescriptorChanged
                     && e.ListChangedType != ListChangedType.PropertyDescriptorAdded
                     && e.ListChangedType != ListChangedType.PropertyDescriptorDeleted)
                Rebuild();
        }

        void SyncSelection()
        {
            if (filling || Grid.Entering) return;
            List<TreeListNode> now = Grid.SelectedRows.Cast<DataGridViewRow>().Select(r => (TreeListNode)r.Tag).ToList();
            if (now.SequenceEqual(Selection.List)) return;
            Selection.List.Clear();
            Selection.List.AddRange(now);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        void SyncFocus()
        {
            if (filling || Grid.Entering) return;
            TreeListNode now = Grid.CurrentRow == null || Grid.CurrentCell == null ? null : (TreeListNode)Grid.CurrentRow.Tag;
            if (now == focused) return;
            focused = now;
            AfterFocusNode?.Invoke(this, new NodeEventArgs());
        }

        bool CanEdit(TreeListColumn column)
        {
            // Only columns whose editor offers a list of choices (lookup and image combo) can be
            // edited. Plain text and check-box columns stay read-only in this stub, while
            // DevExpress edits them in place by default.
            return OptionsBehavior.Editable && column.OptionsColumn.AllowEdit && column.ColumnEdit?.Choices() != null;
        }

        void GridCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (filling || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            DataGridViewRow gridRow = Grid.Rows[e.RowIndex];
            var node = (TreeListNode)gridRow.Tag;
            TreeListColumn column = shown[e.ColumnIndex];
            if (!CanEdit(column)) { FillRow(gridRow); return; }
            object value = column.ColumnEdit.ParseDisplayText(Convert.ToString(gridRow.Cells[e.ColumnIndex].Value));
            if (!gridRow.Selected) { Grid.ClearSelection(); gridRow.Selected = true; }
            node.Row.Row[column.FieldName] = value;
            (column.ColumnEdit as RepositoryItemLookUpEdit)?.OnEditValueChanged();
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(column, value));
        }
    }
}
