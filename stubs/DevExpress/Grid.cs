// Stand-in for the DevExpress ASP.NET grid and tree list (a commercial library that no registry
// serves): only the members that the pages and Utils use. Both render plain HTML tables and lists,
// keep their rows across postbacks and post back the focused row or node and the checked rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxClasses;

namespace DevExpress.Web.ASPxGridView
{
    public class GridViewColumn
    {
        public string Name { get; set; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
    }

    public class GridViewDataColumn : GridViewColumn { }

    public class GridViewDataTextColumn : GridViewDataColumn { }

    public class GridViewColumnCollection : List<GridViewColumn>
    {
        /// <summary>The column of that name, or else of that field.</summary>
        public GridViewColumn this[string name]
        {
            get { return Find(c => c.Name == name) ?? Find(c => c.FieldName == name); }
        }
    }

    public class ASPxGridViewColumnDisplayTextEventArgs : EventArgs
    {
        public GridViewColumn Column { get; set; }
        public int VisibleRowIndex { get; set; }
        public object Value { get; set; }
        public string DisplayText { get; set; }
    }

    public delegate void ASPxGridViewColumnDisplayTextEventHandler(object sender, ASPxGridViewColumnDisplayTextEventArgs e);

    /// <summary>A table with a radio button to focus a row and a check box to select it.</summary>
    [ParseChildren(true)]
    public class ASPxGridView : WebControl, IPostBackDataHandler
    {
        private readonly GridViewColumnCollection columns = new GridViewColumnCollection();
        private string[] fields = new string[0];
        private List<object[]> rows = new List<object[]>();
        private int[] selected = new int[0];

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewColumnCollection Columns { get { return columns; } }

        public object DataSource { get; set; }
        public string KeyFieldName { get; set; }
        public int FocusedRowIndex { get; set; } = -1;
        public event ASPxGridViewColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event EventHandler DataBound;

        public override void DataBind()
        {
            List<object> list = FieldReader.Rows(DataSource).Cast<object>().ToList();
            fields = list.Count > 0 ? FieldReader.Names(list[0]) : new string[0];
            rows = list.Select(r => fields.Select(f => FieldReader.Get(r, f)).ToArray()).ToList();
            FocusedRowIndex = rows.Count == 0 ? -1 : Math.Min(Math.Max(FocusedRowIndex, 0), rows.Count - 1);
            if (DataBound != null) DataBound(this, EventArgs.Empty);
        }

        public object GetRowValues(int visibleIndex, string fieldName)
        {
            int field = Array.FindIndex(fields, f => f.Equals(fieldName, StringComparison.OrdinalIgnoreCase));
            return field < 0 ? null : rows[visibleIndex][field];
        }

        public List<object> GetSelectedFieldValues(params string[] fieldNames)
        {
            // This stub reads only the first field name and returns one value per checked row,
            // unlike DevExpress, which returns an object array for each row when several names are
            // given.
            return selected.Where(i => i < rows.Count).Select(i => GetRowValues(i, fieldNames[0])).ToList();
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page.RegisterRequiresPostBack(this);
        }

        protected override object SaveViewState()
        {
            return new object[] { base.SaveViewState(), fields, rows.ToArray(), FocusedRowIndex };
        }

        protected override void LoadViewState(object state)
        {
            var saved = (object[])state;
            base.LoadViewState(saved[0]);
            fields = (string[])saved[1];
            rows = ((object[][])saved[2]).ToList();
            FocusedRowIndex = (int)saved[3];
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string focused = postCollection[UniqueID + "$focus"];
            if (focused != null) FocusedRowIndex = int.Parse(focused);
            selected = (postCollection.GetValues(UniqueID + "$check") ?? new string[0]).Select(int.Parse).ToArray();
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<table id=\"{0}\" border=\"1\"><tr><th></th><th></th>", ClientID);
            // Only declared columns are drawn in this stub, so with none the rows show just the
            // radio button and check box, unlike DevExpress, which generates columns from the data
            // when none are declared.
            foreach (GridViewColumn column in columns)
                writer.Write("<th>{0}</th>", HttpUtility.HtmlEncode(column.Caption ?? column.FieldName));
            writer.Write("</tr>");
            for (int i = 0; i < rows.Count; i++)
            {
                // In this stub the focus radio button and the select check box appear on every
                // row, unlike DevExpress, where they appear only when the grid's focus and
                // selection settings turn them on.
                writer.Write("<tr><td><input type=\"radio\" name=\"{0}$focus\" value=\"{1}\"{2} /></td>", UniqueID, i, i == FocusedRowIndex ? " checked=\"checked\"" : "");
                writer.Write("<td><input type=\"checkbox\" name=\"{0}$check\" value=\"{1}\" /></td>", UniqueID, i);
                foreach (GridViewColumn column in columns)
                {
                    object value = column.FieldName == null ? null : GetRowValues(i, column.FieldName);
                    var args = new ASPxGridViewColumnDisplayTextEventArgs { Column = column, VisibleRowIndex = i, Value = value, DisplayText = Convert.ToString(value) };
                    if (CustomColumnDisplayText != null) CustomColumnDisplayText(this, args);
                    writer.Write("<td>{0}</td>", HttpUtility.HtmlEncode(args.DisplayText));
                }
                writer.Write("</tr>");
            }
            writer.Write("</table>");
        }
    }
}

namespace DevExpress.Web.ASPxTreeList
{
    public class TreeListDataColumn
    {
        public string FieldName { get; set; }
        public string Caption { get; set; }
    }

    public class TreeListColumnCollection : List<TreeListDataColumn> { }

    public class TreeListNode
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        internal readonly List<TreeListNode> ChildNodes = new List<TreeListNode>();

        internal ASPxTreeList TreeList;

        public string Key { get; internal set; }

        public object GetValue(string fieldName) { return Values[fieldName]; }

        public void Focus() { TreeList.FocusedKey = Key; }
    }

    /// <summary>Nested lists of nodes built from the key and parent fields; a click on a node focuses
    /// it. The first node is focused unless another one was.</summary>
    [ParseChildren(true)]
    public class ASPxTreeList : WebControl, IPostBackEventHandler
    {
        private readonly TreeListColumnCollection columns = new TreeListColumnCollection();
        private readonly List<TreeListNode> nodes = new List<TreeListNode>();
        private readonly List<TreeListNode> roots = new List<TreeListNode>();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TreeListColumnCollection Columns { get { return columns; } }

        public object DataSource { get; set; }
        public string KeyFieldName { get; set; }
        public string ParentFieldName { get; set; }
        public event EventHandler FocusedNodeChanged;

        internal string FocusedKey
        {
            get { return (string)ViewState["FocusedKey"]; }
            set { ViewState["FocusedKey"] = value; }
        }

        public TreeListNode FocusedNode
        {
            get { return nodes.Find(n => n.Key == FocusedKey) ?? nodes.FirstOrDefault(); }
        }

        public TreeListNode FindNodeByKeyValue(string key) { return nodes.Find(n => n.Key == key); }

        public override void DataBind()
        {
            nodes.Clear();
            roots.Clear();
            foreach (object row in FieldReader.Rows(DataSource))
            {
                var node = new TreeListNode { TreeList = this };
                foreach (string field in FieldReader.Names(row)) node.Values[field] = FieldReader.Get(row, field);
                node.Key = Convert.ToString(node.Values[KeyFieldName]);
                nodes.Add(node);
            }
            foreach (TreeListNode node in nodes)
            {
                TreeListNode parent = FindNodeByKeyValue(Convert.ToString(node.Values[ParentFieldName]));
                (parent == null ? roots : parent.ChildNodes).Add(node);
            }
            if (FindNodeByKeyValue(FocusedKey) == null) FocusedKey = roots.Count > 0 ? roots[0].Key : null;
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            FocusedKey = eventArgument;
            if (FocusedNodeChanged != null) FocusedNodeChanged(this, EventArgs.Empty);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div id=\"{0}\">", ClientID);
            RenderNodes(writer, roots);
            writer.Write("</div>");
        }

        private void RenderNodes(HtmlTextWriter writer, List<TreeListNode> list)
        {
            if (list.Count == 0) return;
            writer.Write("<ul>");
            foreach (TreeListNode node in list)
            {
                string text = string.Join(" ", columns.Select(c => Convert.ToString(node.GetValue(c.FieldName))));
                writer.Write("<li><a href=\"javascript:{0}\"{1}>{2}</a>",
                    HttpUtility.HtmlAttributeEncode(Page.ClientScript.GetPostBackEventReference(this, node.Key)),
                    node.Key == FocusedKey ? " style=\"font-weight:bold\"" : "", HttpUtility.HtmlEncode(text));
                RenderNodes(writer, node.ChildNodes);
                writer.Write("</li>");
            }
            writer.Write("</ul>");
        }
    }
}
