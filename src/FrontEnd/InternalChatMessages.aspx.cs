/// <summary>
/// Serves chat messages as delimited plain text for a GET request, taking its parameters from the
/// raw query string, from a Base64 'enct' value (type 1) or from a TDES-decrypted 'enct' value
/// (type 2). Those parameters fill the connection fields, the user list, the timestamp and the
/// separators, and each parsed set is logged through MaskPassword. The stored procedure
/// stp_GetInternalChatMessages is called with the user list and timestamp, and its first result
/// table is copied column by column into dtNew in the order colSeq gives. ProcessDataTable then
/// flattens dtNew into the text written to the response. When no rows come back, "No record found"
/// is written instead.
/// </summary>
public class FrontEnd_InternalChatMessages : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    protected ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    private string DBIP = "";
    
    private string DBName = "";
    
    private string DBUID = "";
    
    private string DBPWD = "";
    
    private string UserList = "";
    
    private string TimeStamp = "";
    
    private string colsep = "|";
    
    /// <summary>
    /// Default row separator, kept unless the request supplies rowsep; because supplied values are
    /// trimmed, a separator given only as whitespace ends up empty.
    /// </summary>
    private string rowsep = "\r\n";
    
    private string strRes = string.Empty;
    
    private System.Data.DataTable dtNew = new System.Data.DataTable();
    
    /// <summary>
    /// Source column names in the result table, matched by position to colSeq; both lists must keep
    /// the same count and order.
    /// </summary>
    private string colSeqdb = "nMsgCode|sAlphaChar|nErrorCode|nTimeStamp|nActionCode|nUserNo|sSubject|nMessageLength|sMessage";
    
    private string colSeq = "nMsgCode|sAlphaChar|nErrorCode|nTimeStamp|nActionCode|nUserNo|sSubject|nMessageLength|sMessage";
    
    private System.Data.DataSet dsRes = new System.Data.DataSet();
    
    private System.Collections.Specialized.NameValueCollection nvQS = new System.Collections.Specialized.NameValueCollection();
    
    protected void Page_Load(object sender, System.EventArgs e) {
        // Runs only on the first request, not on postbacks.
        if ((this.Page.IsPostBack == false)) {
            this.InternalChatMessages();
        }
    }
    
    /// <summary>
    /// Returns true on every path, including the 'param' skip, the no-record case and a caught
    /// exception, so callers cannot tell success from failure by the return value.
    /// </summary>
    public bool InternalChatMessages() {
        // When a 'param' key is present, nothing is read or written and the response stays empty.
        if ((Request.QueryString["param"] == null)) {
            try {
                string type = Request.QueryString["type"];
                // With type 1 or 2 but no enct, control falls to the raw query-string branch
                // below.
                if ((((type == "1") 
                            || (type == "2")) 
                            && (Request.QueryString["enct"] != null))) {
                    string enctype = Request.QueryString["enct"];
                    if ((type == "1")) {
                        string decctstr = string.Empty;
                        byte[] base64bytes = null;
                        try {
                            // Invalid Base64 is swallowed, leaving base64bytes null, decctstr
                            // empty and nvQS empty, so every field keeps its default.
                            base64bytes = System.Convert.FromBase64String(enctype);
                        }
                        catch {
                        }
                        if ((base64bytes != null)) {
                            // ASCII decoding turns any byte above 127 into '?'.
                            decctstr = System.Text.ASCIIEncoding.ASCII.GetString(base64bytes);
                        }
                        FT.GenericBL.ErrorLog.WriteLog("InternalChatMessages.aspx", "3.InternalChatMessagesParameter", MaskPassword(System.Web.HttpUtility.ParseQueryString(decctstr)));
                        this.nvQS = System.Web.HttpUtility.ParseQueryString(decctstr);
                    }
                    else {
                        if ((type == "2")) {
                            this.nvQS = System.Web.HttpUtility.ParseQueryString(FT.TradingBL.CommonMethods.DecryptTDES(enctype, FT.GenericBL.ConfigManager.WAVE_API_KEY));
                            FT.GenericBL.ErrorLog.WriteLog("InternalChatMessages.aspx", "2.InternalChatMessagesParameter", MaskPassword(this.nvQS));
                        }
                    }
                }
                else {
                    this.nvQS = Request.QueryString;
                    FT.GenericBL.ErrorLog.WriteLog("InternalChatMessages.aspx", "1.Backworrd Compatible", MaskPassword(this.nvQS));
                }
                // Each key is optional; a missing key leaves the field at its initial value, empty
                // for the connection values.
                if ((this.nvQS["DBIP"] != null)) {
                    this.DBIP = this.nvQS["DBIP"].Trim();
                }
                if ((this.nvQS["DBName"] != null)) {
                    this.DBName = this.nvQS["DBName"].Trim();
                }
                if ((this.nvQS["DBUID"] != null)) {
                    this.DBUID = this.nvQS["DBUID"].Trim();
                }
                if ((this.nvQS["DBPWD"] != null)) {
                    this.DBPWD = this.nvQS["DBPWD"].Trim();
                }
                if ((this.nvQS["UserList"] != null)) {
                    this.UserList = this.nvQS["UserList"].Trim();
                }
                if ((this.nvQS["TimeStamp"] != null)) {
                    this.TimeStamp = this.nvQS["TimeStamp"].Trim();
                }
                if ((this.nvQS["colsep"] != null)) {
                    this.colsep = this.nvQS["colsep"].Trim();
                }
                if ((this.nvQS["rowsep"] != null)) {
                    this.rowsep = this.nvQS["rowsep"].Trim();
                }
                string ColSequence = this.colSeq.Trim();
                string[] splitSeq = ColSequence.Split('|');
                string ColdbSequence = this.colSeqdb.Trim();
                string[] dbSplitSeq = ColdbSequence.Split('|');
                if ((splitSeq.Length > 0)) {
                    int i;
                    // dtNew is created fresh with each page instance, so these columns are added
                    // once per request.
                    for (i = 0; (i < splitSeq.Length); i = (i + 1)) {
                        this.dtNew.Columns.Add(splitSeq[i].Trim());
                    }
                }
                string connStr = string.Empty;
                // The builder quotes values that contain separators such as ';', so each parameter
                // stays a single connection-string value.
                connStr = new System.Data.Common.DbConnectionStringBuilder() {
                            { "Server", this.DBIP },
                            { "DataBase", this.DBName },
                            { "Uid", this.DBUID },
                            { "Pwd", this.DBPWD }}.ConnectionString;
                Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase(connStr, true);
                // Enterprise Library assigns these values to the procedure's parameters by
                // position, so UserList must come before TimeStamp.
                this.dsRes = db.ExecuteDataSet("stp_GetInternalChatMessages", this.UserList, this.TimeStamp);
                // A result set with no tables throws here and is only logged by the catch below,
                // leaving the response empty.
                if (((this.dsRes != null) 
                            && (this.dsRes.Tables[0].Rows.Count > 0))) {
                    int j;
                    for (j = 0; (j < this.dsRes.Tables[0].Rows.Count); j = (j + 1)) {
                        System.Data.DataRow dr = this.dtNew.NewRow();
                        // Because dtNew starts empty, the new row sits at index j, which keeps the
                        // source and target rows aligned.
                        this.dtNew.Rows.Add(dr);
                        int k;
                        for (k = 0; (k < splitSeq.Length); k = (k + 1)) {
                            // Copies source column dbSplitSeq[k] into target column splitSeq[k].
                            this.dtNew.Rows[j][splitSeq[k].Trim()] = this.dsRes.Tables[0].Rows[j][dbSplitSeq[k].Trim()];
                        }
                    }
                    this.strRes = ProcessDataTable(this.dtNew, this.colsep, this.rowsep);
                    this.Page.Response.Write(this.strRes);
                    return true;
                }
                else {
                    this.strRes = "No record found";
                    this.Page.Response.Write(this.strRes);
                }
            }
            catch (System.Exception Ex) {
                FT.LogWriter.WriteLog("InternalChatMessages.aspx", "Page_Load", Ex.ToString(), "FE");
            }
        }
        return true;
    }
    
    /// <summary>
    /// Builds a separate HttpValueCollection, so replacing DBPWD never alters the collection that
    /// is used to connect.
    /// </summary>
    private static string MaskPassword(System.Collections.Specialized.NameValueCollection values) {
        System.Collections.Specialized.NameValueCollection copy = System.Web.HttpUtility.ParseQueryString(string.Empty);
        if ((values != null)) {
            copy.Add(values);
        }
        if ((copy["DBPWD"] != null)) {
            copy["DBPWD"] = "****";
        }
        // HttpValueCollection.ToString produces URL-encoded key=value pairs joined by '&'.
        return copy.ToString();
    }
    
    /// <summary>
    /// Returns an empty string if any exception occurs while building the text.
    /// </summary>
    public static string ProcessDataTable(System.Data.DataTable dt, string colsep, string rowsep) {
        string strResponse = string.Empty;
        try {
            int cols;
            cols = dt.Columns.Count;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            int i;
            for (i = 0; (i < dt.Rows.Count); i = (i + 1)) {
                // A row separator goes before each row once text exists, so no separator leads the
                // output.
                if ((sb.Length != 0)) {
                    sb.Append(rowsep);
                }
                int j;
                for (j = 0; (j < cols); j = (j + 1)) {
                    if ((cols == 1)) {
                        sb.Append(dt.Rows[i][j].ToString());
                    }
                    else {
                        // With several columns, colsep follows every value, the last one included;
                        // two rows of columns A and B with '|' and CRLF give "a1|b1|" CRLF
                        // "a2|b2|".
                        sb.Append(dt.Rows[i][j].ToString()).Append(colsep);
                    }
                }
            }
            strResponse = sb.ToString(0, sb.Length);
        }
        catch (System.Exception ex) {
        }
        return strResponse;
    }
}
