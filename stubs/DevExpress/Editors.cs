// Stand-in for the DevExpress repository editors (not served): the members the forms use, built on
// plain .NET. An editor turns a cell value into its display text and, where the user may choose from
// a list, a chosen text back into the value. The TreeList stand-in (TreeList.cs) shows and edits with them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.Utils
{
    public static class ValueCompare
    {
        /// <summary>True when two cell values are the same, numbers compared by value whatever their width.</summary>
        public static bool SameValue(object a, object b)
        {
            bool aNull = a == null || a is DBNull, bNull = b == null || b is DBNull;
            if (aNull || bNull) return aNull && bNull;
            if (a is IConvertible && b is IConvertible && !(a is string) && !(b is string))
                return Convert.ToDecimal(a) == Convert.ToDecimal(b);
            return a.Equals(b);
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo }

    public class EditorButton
    {
        /// <summary>
        /// The button kind is dropped here, while DevExpress's EditorButton keeps it in its Kind
        /// property.
        /// </summary>
        public EditorButton(ButtonPredefines kind) { }
    }

    public class EditorButtonCollection : List<EditorButton> { }

    public class ImageComboBoxItem
    {
        /// <summary>
        /// imageIndex is ignored in this stub, while DevExpress's ImageComboBoxItem keeps it as
        /// ImageIndex.
        /// </summary>
        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description;
            Value = value;
        }
        public string Description { get; }
        public object Value { get; }
    }

    public class ImageComboBoxItemCollection : List<ImageComboBoxItem> { }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        public bool AutoHeight { get; set; } = true;
        public string Name { get; set; }
        public void BeginInit() { }
        public void EndInit() { }

        public virtual string GetDisplayText(object value)
        {
            return value == null ? "" : value.ToString();
        }

        /// <summary>The texts a user chooses from; null where the editor offers no list.</summary>
        public virtual List<string> Choices() { return null; }

        public virtual object ParseDisplayText(string text) { return text; }
    }

    public class RepositoryItemCollection : List<RepositoryItem> { }

    public class RepositoryItemButtonEdit : RepositoryItem
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
    }

    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        /// <summary>
        /// This stub defaults NullText to "", where DevExpress shows "[EditValue is null]".
        /// </summary>
        public string NullText { get; set; } = "";
        public string ValueMember { get; set; }
        public string DisplayMember { get; set; }
        public object DataSource { get; set; }
        public event EventHandler EditValueChanged;

        internal void OnEditValueChanged() { EditValueChanged?.Invoke(this, EventArgs.Empty); }

        IEnumerable<DataRow> Rows()
        {
            DataTable table = DataSource as DataTable ?? (DataSource as DataView)?.Table;
            if (table == null) yield break;
            foreach (DataRow row in table.Rows)
                if (row.RowState != DataRowState.Deleted) yield return row;
        }

        public override string GetDisplayText(object value)
        {
            foreach (DataRow row in Rows())
                if (ValueCompare.SameValue(row[ValueMember], value)) return row[DisplayMember].ToString();
            return NullText;
        }

        public override List<string> Choices()
        {
            var texts = new List<string>();
            foreach (DataRow row in Rows())
                if (!texts.Contains(row[DisplayMember].ToString())) texts.Add(row[DisplayMember].ToString());
            if (!texts.Contains(NullText)) texts.Insert(0, NullText);
            return texts;
        }

        public override object ParseDisplayText(string text)
        {
            foreach (DataRow row in Rows())
                if (row[DisplayMember].ToString() == text) return row[ValueMember];
            return DBNull.Value;
        }
    }

    public class RepositoryItemImageComboBox : RepositoryItemButtonEdit
    {
        public ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();

        public override string GetDisplayText(object value)
        {
            ImageComboBoxItem item = Items.Find(i => ValueCompare.SameValue(i.Value, value));
            return item == null ? "" : item.Description;
        }

        public override List<string> Choices() { return Items.ConvertAll(i => i.Description); }

        public override object ParseDisplayText(string text)
        {
            ImageComboBoxItem item = Items.Find(i => i.Description == text);
            return item == null ? DBNull.Value : item.Value;
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
    }
}
