// Stand-in for the DevExpress ASP.NET editors (a commercial library that no registry serves): only the
// types and members that the pages and Utils use, each built on the closest ASP.NET control and
// rendering plain HTML that posts back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxClasses;

namespace DevExpress.Web.ASPxClasses
{
    /// <summary>Client-side handlers, set in markup as ClientSideEvents-Click="...".</summary>
    public class ClientSideEvents
    {
        public string Click { get; set; }
    }

    /// <summary>Reads a named field of a DataRowView (any case) or a property of an object.</summary>
    public static class FieldReader
    {
        /// <summary>The rows of a data source: a DataTable's views or the items of a list.</summary>
        public static IEnumerable Rows(object dataSource)
        {
            var table = dataSource as System.Data.DataTable;
            return table != null ? table.DefaultView : (IEnumerable)dataSource;
        }

        public static object Get(object row, string field)
        {
            var view = row as System.Data.DataRowView;
            object value = view != null ? view[field] : row.GetType().GetProperty(field).GetValue(row, null);
            return value is DBNull ? null : value;
        }

        public static string[] Names(object row)
        {
            var view = row as System.Data.DataRowView;
            return view != null
                ? view.Row.Table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName).ToArray()
                : row.GetType().GetProperties().Select(p => p.Name).ToArray();
        }
    }
}

namespace DevExpress.Web.ASPxEditors
{
    public class ASPxLabel : Label { }

    public class ASPxHyperLink : HyperLink { }

    public class ASPxTextBox : TextBox { }

    public class ASPxMemo : TextBox
    {
        public ASPxMemo() { TextMode = TextBoxMode.MultiLine; }
    }

    public class ASPxButton : Button
    {
        private readonly ClientSideEvents clientSideEvents = new ClientSideEvents();

        [PersistenceMode(PersistenceMode.Attribute)]
        public ClientSideEvents ClientSideEvents { get { return clientSideEvents; } }

        /// <summary>False: the button only runs ClientSideEvents-Click in the browser.</summary>
        public bool AutoPostBack { get; set; } = true;

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (!AutoPostBack)
            {
                UseSubmitBehavior = false;
                // In this stub the Click handler receives the HTML button element and an empty
                // object, unlike DevExpress, which passes its client-side button object and event
                // arguments; returning false keeps the click from posting back.
                OnClientClick = "(" + ClientSideEvents.Click + ")(this, {}); return false;";
            }
        }
    }

    public class ListEditItem
    {
        public ListEditItem() { }
        public ListEditItem(string text, object value) { Text = text; Value = value; }
        public string Text { get; set; }
        public object Value { get; set; }
    }

    public class ListEditItemCollection : List<ListEditItem> { }

    public enum ListEditSelectionMode { Single, CheckColumn }

    /// <summary>What the combo box and the list box share: items kept across postbacks, whose values
    /// may be of any type and match by their text form, and the posted selection.</summary>
    [ParseChildren(true)]
    public abstract class ListEditBase : WebControl, IPostBackDataHandler
    {
        private readonly ListEditItemCollection items = new ListEditItemCollection();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListEditItemCollection Items { get { return items; } }

        public int SelectedIndex { get; set; } = -1;
        public bool AutoPostBack { get; set; }
        public object DataSource { get; set; }
        public string ValueField { get; set; }
        public string TextField { get; set; }
        public event EventHandler SelectedIndexChanged;

        public ListEditItem SelectedItem { get { return SelectedIndex >= 0 && SelectedIndex < items.Count ? items[SelectedIndex] : null; } }

        public object Value
        {
            get { return SelectedItem == null ? null : SelectedItem.Value; }
            set { SelectedIndex = items.FindIndex(i => Convert.ToString(i.Value) == Convert.ToString(value)); }
        }

        public string Text
        {
            get { return SelectedItem == null ? "" : SelectedItem.Text; }
            set { SelectedIndex = items.FindIndex(i => i.Text == value); }
        }

        public override void DataBind()
        {
            items.Clear();
            foreach (object row in FieldReader.Rows(DataSource))
            {
                string[] textFields = string.IsNullOrEmpty(TextField)
                    ? FieldReader.Names(row).Where(n => !n.Equals(ValueField, StringComparison.OrdinalIgnoreCase)).ToArray()
                    : new[] { TextField };
                items.Add(new ListEditItem(string.Join(" - ", textFields.Select(f => Convert.ToString(FieldReader.Get(row, f)))), FieldReader.Get(row, ValueField)));
            }
            SelectedIndex = -1;
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page.RegisterRequiresPostBack(this);
        }

        protected override object SaveViewState()
        {
            return new object[] { base.SaveViewState(), items.Select(i => new[] { i.Text, i.Value }).ToArray(), SelectedIndex };
        }

        protected override void LoadViewState(object state)
        {
            var saved = (object[])state;
            base.LoadViewState(saved[0]);
            items.Clear();
            items.AddRange(((object[][])saved[1]).Select(i => new ListEditItem((string)i[0], i[1])));
            SelectedIndex = (int)saved[2];
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[UniqueID];
            if (posted == null) return false;
            int old = SelectedIndex;
            SelectedIndex = int.Parse(posted);
            return old != SelectedIndex;
        }

        public void RaisePostDataChangedEvent()
        {
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
        }

        protected void RenderSelect(HtmlTextWriter writer, int size)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            if (size > 0) writer.AddAttribute("size", size.ToString());
            if (AutoPostBack) writer.AddAttribute("onchange", Page.ClientScript.GetPostBackEventReference(this, ""));
            writer.RenderBeginTag(HtmlTextWriterTag.Select);
            if (SelectedIndex < 0) writer.Write("<option value=\"-1\" selected=\"selected\"></option>");
            for (int i = 0; i < items.Count; i++)
            {
                writer.Write("<option value=\"{0}\"{1}>{2}</option>", i, i == SelectedIndex ? " selected=\"selected\"" : "", HttpUtility.HtmlEncode(items[i].Text));
            }
            writer.RenderEndTag();
        }
    }

    public class ASPxComboBox : ListEditBase
    {
        protected override void Render(HtmlTextWriter writer) { RenderSelect(writer, 0); }
    }

    public class ASPxListBox : ListEditBase
    {
        /// <summary>CheckColumn: a check box per item, read by the page's own script.</summary>
        public ListEditSelectionMode SelectionMode { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            if (SelectionMode == ListEditSelectionMode.Single)
            {
                RenderSelect(writer, 10);
                return;
            }
            // In this stub the check boxes have no name and post nothing, so checked items never
            // reach the server or SelectedIndex, unlike DevExpress's list box, which keeps its
            // selection across postbacks.
            writer.Write("<div id=\"{0}\">", ClientID);
            foreach (ListEditItem item in Items)
            {
                writer.Write("<label><input type=\"checkbox\" value=\"{0}\" /> {1}</label><br />",
                    HttpUtility.HtmlAttributeEncode(Convert.ToString(item.Value)), HttpUtility.HtmlEncode(item.Text));
            }
            writer.Write("</div>");
        }
    }
}

namespace DevExpress.Web.ASPxHtmlEditor
{
    public class ASPxHtmlEditorImageUploadSettings
    {
        /// <summary>
        /// In this stub the folder is only stored and nothing is uploaded, unlike DevExpress's
        /// editor, which saves images uploaded through it to that folder.
        /// </summary>
        public string UploadImageFolder { get; set; }
    }

    /// <summary>A text area whose text is the HTML.</summary>
    public class ASPxHtmlEditor : TextBox
    {
        private readonly ASPxHtmlEditorImageUploadSettings settingsImageUpload = new ASPxHtmlEditorImageUploadSettings();

        public ASPxHtmlEditor() { TextMode = TextBoxMode.MultiLine; }

        public ASPxHtmlEditorImageUploadSettings SettingsImageUpload { get { return settingsImageUpload; } }

        public string Html { get { return Text; } set { Text = value; } }
    }
}
