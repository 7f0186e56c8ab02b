/*
 * Serves a page that reads database connection settings and output separators from its query
 * string, runs the stp_DisclaimerMessage stored procedure, and writes the sDisclaimerMessage
 * values back as plain text. Disclaimer picks the parameter source: type and enct select Base64
 * decoding (type 1) or TDES decryption (type 2), otherwise the raw query string is used. Parsed
 * settings land in instance fields that then build the connection string. ProcessDataTable turns
 * the copied rows into one delimited string, and MaskPassword hides DBPWD before a parameter set
 * is logged.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Specialized;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using FT.GenericBL;
using FT.TradingBL;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
public partial class FrontEnd_Disclaimer : System.Web.UI.Page
{

    /// <summary>
    /// Connection settings filled from the parsed parameters; each stays empty when its key is
    /// absent.
    /// </summary>
    private string DBIP = "";
    private string DBName = "";
    private string DBUID = "";
    private string DBPWD = "";
    /// <summary>
    /// Defaults replaced by the colsep and rowsep parameters; since supplied values are trimmed, a
    /// rowsep given as only whitespace becomes empty.
    /// </summary>
    private string colsep = "~";
    private string rowsep = "\r\n";
    private string strRes = string.Empty;
    DataTable dtNew = new DataTable();
    /// <summary>
    /// Pipe-separated list of columns to copy from the result, here the single column
    /// sDisclaimerMessage.
    /// </summary>
    private string colSeq = "sDisclaimerMessage";
    DataSet dsRes = new DataSet();
    /// <summary>
    /// Holds the parameters Disclaimer reads, from whichever source it chose.
    /// </summary>
    private NameValueCollection nvQS = new NameValueCollection();


    #region PageEvents

    protected void Page_Load(object sender, EventArgs e)
    {

        // The disclaimer is produced only on the first request, not on postbacks.
        if (!Page.IsPostBack)
        {
           
            Disclaimer();
        }
    }
    #endregion

    
    /// <summary>
    /// Does nothing when a "param" key is present, and returns true on every path, so the outcome
    /// is seen only in what is written to the response.
    /// </summary>
    public bool Disclaimer()
    {

        if (Request.QueryString["param"] == null)
        {
            try
            {
                //New changes for the Web application encountering the crypto form(missed in kc link)
                string strtype = Request.QueryString["type"];

                // Only a type of exactly "1" or "2" uses the enct path; any other or missing type
                // falls back to the raw query string.
                if (strtype == "1" || strtype == "2")
                {
                    if (Request.QueryString["enct"] != null)
                    {
                        string strSecureCode = Request.QueryString["enct"];

                        if (strtype == "1")
                        {
                            //Base64 decoding of the parameters
                            string decodedQuery = string.Empty;
                            byte[] base64DecodedBytes = null;
                            // If enct is not valid Base64, the bytes stay null and decodedQuery
                            // stays empty, so nvQS ends up empty and every default remains.
                            try
                            {
                                base64DecodedBytes = Convert.FromBase64String(strSecureCode);
                            }
                            catch
                            {
                               

                            }
                            if (base64DecodedBytes != null)
                            {
                                decodedQuery = System.Text.Encoding.ASCII.GetString(base64DecodedBytes);

                            }
                            FT.GenericBL.ErrorLog.WriteLog("Disclaimer.aspx", "3.DisclaimerParameter", MaskPassword(decodedQuery));
                            nvQS = HttpUtility.ParseQueryString(decodedQuery);
                        }
                        else if (strtype == "2")
                        {
                            //Decryption of the application and access the parameters of the method
                            nvQS = HttpUtility.ParseQueryString(FT.TradingBL.CommonMethods.DecryptTDES(strSecureCode, FT.GenericBL.ConfigManager.WAVE_API_KEY));
                            // The decryption runs a second time to produce the logged copy.
                            FT.GenericBL.ErrorLog.WriteLog("Disclaimer.aspx", "2.DisclaimerParameter", MaskPassword(FT.TradingBL.CommonMethods.DecryptTDES(strSecureCode, FT.GenericBL.ConfigManager.WAVE_API_KEY)));

                        }
                    }
                    else
                    {
                        //backward compatibility added for the Disclaimer aspx page - normal http url encoding
                        nvQS = Request.QueryString;
                        FT.GenericBL.ErrorLog.WriteLog("Disclaimer.aspx", "1.Backworrd Compatible", MaskPassword(nvQS.ToString()));
                    }
                }
                else
                {
                    //backward compatibility added for the Disclaimer aspx page.
                    nvQS = Request.QueryString;
                    FT.GenericBL.ErrorLog.WriteLog("Disclaimer.aspx", "1.Backworrd Compatible", MaskPassword(nvQS.ToString()));

                }

                if (nvQS["DBIP"] != null)
                    DBIP = nvQS["DBIP"].Trim();
                if (nvQS["DBName"] != null)
                    DBName = nvQS["DBName"].Trim();
                if (nvQS["DBUID"] != null)
                    DBUID = nvQS["DBUID"].Trim();
                if (nvQS["DBPWD"] != null)
                    DBPWD = nvQS["DBPWD"].Trim();
                if (nvQS["colsep"] != null)
                    colsep = nvQS["colsep"].Trim();
                if (nvQS["rowsep"] != null)
                    rowsep = nvQS["rowsep"].Trim();
               



                // Split always returns at least one element; "sDisclaimerMessage" yields one name,
                // so dtNew gets one column.
                string[] strSeq = colSeq.Trim().Split('|');
                if (strSeq.Length > 0)
                {
                    for (int i = 0; i <= strSeq.Length - 1; i++)
                    {
                        dtNew.Columns.Add(strSeq[i].Trim());
                    }
                }
                string connectionString = string.Empty;
                // The builder formats the four keys into one connection string, quoting values
                // that need it.
                DbConnectionStringBuilder connectionBuilder = new DbConnectionStringBuilder();
                connectionBuilder["Server"] = DBIP;
                connectionBuilder["DataBase"] = DBName;
                connectionBuilder["Uid"] = DBUID;
                connectionBuilder["Pwd"] = DBPWD;
                connectionString = connectionBuilder.ConnectionString;


                Database database = DatabaseFactory.CreateDatabase(connectionString, true);

                dsRes = database.ExecuteDataSet("stp_DisclaimerMessage");

                // Only the first result table is read; since dtNew starts empty, the row added for
                // source row r sits at index r.
                if (dsRes != null && dsRes.Tables[0].Rows.Count > 0)
                {
                    for (int r = 0; r <= dsRes.Tables[0].Rows.Count - 1; r++)
                    {
                        DataRow dr = dtNew.NewRow();
                        dtNew.Rows.Add(dr);
                        for (int c = 0; c <= strSeq.Length - 1; c++)
                        {
                            // A listed column missing from the result throws here and is caught
                            // below.
                            dtNew.Rows[r][strSeq[c].Trim()] = dsRes.Tables[0].Rows[r][strSeq[c].Trim()];
                        }
                    }
                    strRes = FrontEnd_Disclaimer.ProcessDataTable(dtNew, colsep, rowsep);
                    Page.Response.ContentType = "text/plain";
                    Page.Response.Write(strRes);
                    return true;

                }
                else
                {
                    strRes = "No record found";
                }
            }


            catch (Exception ex)
            {
                // Any failure, such as a connection or column error, is logged and nothing is
                // written.
                FT.LogWriter.WriteLog("Disclaimer.aspx", "Page_Load", ex.ToString(), "FE");

            }

        }
        return true;

    }

    /// <summary>
    /// Re-parses the query and replaces a DBPWD value with "****"; the output is re-encoded by the
    /// collection, and a null query gives an empty string.
    /// </summary>
    private static string MaskPassword(string query)
    {
        NameValueCollection values = HttpUtility.ParseQueryString(query ?? string.Empty);
        if (values["DBPWD"] != null)
            values["DBPWD"] = "****";
        return values.ToString();
    }

    /// <summary>
    /// Joins rows with rowsep; with one column each value is appended as is, with more every value
    /// is followed by colsep. Example: one column with rows "A","B" and "\r\n" gives "A\r\nB"; row
    /// ("x","y") with "~" gives "x~y~".
    /// </summary>
    public static string ProcessDataTable(DataTable dt, string colsep, string rowsep)
    {

        string strReturn = string.Empty;
        try
        {
            int ColumnsCount = dt.Columns.Count;


            StringBuilder strResponse = new StringBuilder();

            for (int i = 0; i < dt.Rows.Count; i++)
            {

                // The row separator is added only once text exists, so leading rows whose values
                // are all empty add no separators.
                if (strResponse.Length != 0)
                {
                    strResponse.Append(rowsep);
                }

                for (int j = 0; j < ColumnsCount; j++)
                {
                    if (ColumnsCount == 1)
                    {
                        strResponse.Append(dt.Rows[i][j].ToString());

                    }
                    else
                    {
                        strResponse.Append(dt.Rows[i][j].ToString()).Append(colsep);

                    }
                }

            }
            strReturn = strResponse.ToString(0, strResponse.Length);
        }
        catch (Exception)
        {
        }
        // On any exception the result is an empty string.
        return strReturn;
    }


}
