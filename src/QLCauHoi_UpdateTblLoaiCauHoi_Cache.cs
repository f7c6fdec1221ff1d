/// <summary>
/// A page with one button that prepares the tblLoaiCauHoi_Cache table for use. The button first
/// tries to create the table with five columns and ignores any error from that attempt. It then
/// calls utils.fUpdate_tblLoaiCauHoi_Cache and reports success in lblThongBao.
/// </summary>
public class QLCauHoi_UpdateTblLoaiCauHoi_Cache : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    /// lblThongBao control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxLabel lblThongBao;
    
    /// <summary>
    /// btnUpdate control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxButton btnUpdate;
    
    protected void Page_Load(object sender, System.EventArgs e) {
    }
    
    /// <summary>
    /// Creating the table and then refreshing it happen in that order, so the refresh call always
    /// runs against a table that exists.
    /// </summary>
    protected void btnUpdate_Click(object sender, System.EventArgs e) {
        DRAVATRO.Library.Common.Utils utils = new DRAVATRO.Library.Common.Utils();
        string createTableSql = "CREATE TABLE [tblLoaiCauHoi_Cache](\r\n\t[ID] [int] NOT NULL,\r\n\t[Ma] [nvarchar](50) NULL,\r\n\t[Ten] [ntext] NULL,\r\n\t[NoiDung] [ntext] NULL,\r\n\t[GhiChu] [nvarchar](250) NULL\r\n    )";
        try {
            // Any exception from this statement is swallowed, so the click goes on whether the
            // table was just created or was already there.
            utils.ExecuteSQL(createTableSql);
        }
        catch (System.Exception) {
        }
        utils.fUpdate_tblLoaiCauHoi_Cache();
        // The message is set only after the refresh returns; if the refresh throws, the label
        // keeps its previous text.
        this.lblThongBao.Text = "*Đã update thành công!";
    }
    
    /// <summary>
    /// Profile property.
    /// </summary>
    /// <remarks>
    /// Auto-generated property.
    /// </remarks>
    protected new global::System.Web.Profile.DefaultProfile Profile {
        get {
            // The cast throws InvalidCastException if the request's profile is not a
            // DefaultProfile.
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// ApplicationInstance property.
    /// </summary>
    /// <remarks>
    /// Auto-generated property.
    /// </remarks>
    protected global::ASP.global_asax ApplicationInstance {
        get {
            // The cast throws InvalidCastException if the application instance is not the site's
            // global_asax type.
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
