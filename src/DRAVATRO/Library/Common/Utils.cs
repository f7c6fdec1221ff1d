using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Globalization;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxTreeList;

namespace DRAVATRO.Library.Common
{
    /// <summary>Data access, conversions and control helpers of the pages.</summary>
    public class Utils
    {
        public static string HomeURL = "~/Default.aspx";
        public static string DirUploadTmp = "~/Upload/Tmp";
        public static string DirFileMedia = "~/Upload/Media";

        #region Data access
        /// <summary>The connection string "QLCauHoi" of web.config and its provider.</summary>
        private static ConnectionStringSettings Settings
        {
            get { return ConfigurationManager.ConnectionStrings["QLCauHoi"]; }
        }

        /// <summary>A command of sql on conn; values are its parameters @p0, @p1, ...</summary>
        private DbCommand Command(DbConnection conn, string sql, object[] values)
        {
            DbCommand cmd = DbProviderFactories.GetFactory(Settings.ProviderName).CreateCommand();
            cmd.Connection = conn;
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter p = cmd.CreateParameter();
                p.ParameterName = "@p" + i;
                p.Value = values[i] ?? DBNull.Value;
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        private DbConnection Open()
        {
            DbConnection conn = DbProviderFactories.GetFactory(Settings.ProviderName).CreateConnection();
            conn.ConnectionString = Settings.ConnectionString;
            conn.Open();
            return conn;
        }

        public DataTable getDataTable(string sql, params object[] values)
        {
            using (DbConnection conn = Open())
            using (DbDataReader reader = Command(conn, sql, values).ExecuteReader())
            {
                DataTable dt = new DataTable();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    string name = reader.GetName(i);
                    dt.Columns.Add(dt.Columns.Contains(name) ? name + i : name, reader.GetFieldType(i));
                }
                object[] row = new object[reader.FieldCount];
                while (reader.Read())
                {
                    reader.GetValues(row);
                    dt.Rows.Add(row);
                }
                return dt;
            }
        }

        public int ExecuteSQL(string sql, params object[] values)
        {
            using (DbConnection conn = Open())
            {
                return Command(conn, sql, values).ExecuteNonQuery();
            }
        }

        /// <summary>The first value of the first row as a number, or 0 when there is no row.</summary>
        public int fGetID_sql(string sql, params object[] values)
        {
            DataTable dt = getDataTable(sql, values);
            return dt.Rows.Count == 0 ? 0 : getInt(dt.Rows[0][0]);
        }

        /// <summary>Refills the category cache from tblLoaiCauHoi.</summary>
        public void fUpdate_tblLoaiCauHoi_Cache()
        {
            ExecuteSQL("DELETE FROM tblLoaiCauHoi_Cache; INSERT INTO tblLoaiCauHoi_Cache(ID,Ma,Ten,NoiDung,GhiChu) SELECT ID,Ma,Ten,NoiDung,GhiChu FROM tblLoaiCauHoi");
        }
        #endregion

        #region Conversions
        public double getDouble(object value)
        {
            double result;
            return double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        public int getInt(object value)
        {
            return (int)getDouble(value);
        }

        public bool getBool(object value)
        {
            bool result;
            return bool.TryParse(Convert.ToString(value), out result) ? result : getInt(value) != 0;
        }

        public string getString(object value)
        {
            return Convert.ToString(value) ?? "";
        }

        /// <summary>A text as stored: its quotes encoded, so it can stand between quotes in SQL.</summary>
        public string fStore(string value)
        {
            return value == null ? null : value.Replace("'", "&#39;");
        }

        /// <summary>A stored text as shown: the quotes that fStore encoded given back.</summary>
        public string fView(string value)
        {
            return value == null ? null : value.Replace("&#39;", "'");
        }

        /// <summary>fView over the named text columns of every row.</summary>
        public void fView(DataTable dt, params string[] columns)
        {
            foreach (DataRow row in dt.Rows)
                foreach (string column in columns)
                    if (row[column] is string) row[column] = fView((string)row[column]);
        }

        /// <summary>The file name of a path, also of a Windows path that a browser sent.</summary>
        public string File_GetFileName(string path)
        {
            return path.Substring(path.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
        }
        #endregion

        #region Controls
        /// <summary>Fills the combo box with the rows of sql (value, text) and selects the first.</summary>
        public void LoadComboBox(ASPxComboBox cbo, string sql)
        {
            LoadComboBox(cbo, sql, true);
        }

        public void LoadComboBox(ASPxComboBox cbo, string sql, bool bSelectFirst)
        {
            LoadItems(cbo, sql);
            cbo.SelectedIndex = bSelectFirst && cbo.Items.Count > 0 ? 0 : -1;
        }

        /// <summary>The rows of sql (value, text) as the items, none selected.</summary>
        private void LoadItems(ListEditBase list, string sql)
        {
            list.Items.Clear();
            foreach (DataRow row in getDataTable(sql).Rows)
                list.Items.Add(new ListEditItem(fView(getString(row[1])), row[0]));
            list.SelectedIndex = -1;
        }

        /// <summary>The rows of sql after a first item (value, text), selected when bSelect.</summary>
        public void LoadComboBox(ASPxComboBox cbo, string sql, object value, string text, bool bSelect)
        {
            LoadComboBox(cbo, sql, value, text, bSelect, false);
        }

        /// <summary>As above, the item (value, text) last when bLast.</summary>
        public void LoadComboBox(ASPxComboBox cbo, string sql, object value, string text, bool bSelect, bool bLast)
        {
            LoadComboBox(cbo, sql, false);
            ListEditItem item = new ListEditItem(text, value);
            cbo.Items.Insert(bLast ? cbo.Items.Count : 0, item);
            cbo.SelectedIndex = bSelect ? cbo.Items.IndexOf(item) : -1;
        }

        public object getValueComboBox(ASPxComboBox cbo)
        {
            return cbo.Value;
        }

        public void SetValueForComboBox(ASPxComboBox cbo, object value)
        {
            cbo.Value = value;
        }

        public void LoadListBox(ASPxListBox lst, string sql)
        {
            LoadItems(lst, sql);
        }

        /// <summary>The value of the selected item, or "" when none is selected.</summary>
        public object getValueListBox(ASPxListBox lst)
        {
            return lst.Value ?? "";
        }

        public string getTextListBox(ASPxListBox lst)
        {
            return lst.Text;
        }

        public void SetValueForListBox(ASPxListBox lst, object value)
        {
            lst.Value = value;
        }

        public void LoadTreeList(ASPxTreeList tree, DataTable dt, string keyField, string parentField)
        {
            tree.DataSource = dt;
            tree.KeyFieldName = keyField;
            tree.ParentFieldName = parentField;
            tree.DataBind();
        }

        /// <summary>The key of the focused node, or null.</summary>
        public string GetValueTreeList(ASPxTreeList tree)
        {
            return tree.FocusedNode == null ? null : tree.FocusedNode.Key;
        }

        public void SetValueForTreeList(ASPxTreeList tree, string key)
        {
            TreeListNode node = tree.FindNodeByKeyValue(key);
            if (node != null) node.Focus();
        }

        public void LoadGridView(ASPxGridView grid, DataTable dt, string keyField)
        {
            grid.DataSource = dt;
            grid.KeyFieldName = keyField;
            grid.DataBind();
        }
        #endregion
    }
}
