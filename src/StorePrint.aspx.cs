/*
 * Renders a printable store slip. Page_Load picks an HTML template by the Type query value, reads
 * it from the Templates folder and passes it by reference to a filler method. It then puts the
 * filled text into PrintAreaDiv. For issue slips, GetStoreIssueDetails reads the hospital decimal
 * settings and the counter's store parameters, fetches the slip's item rows with the query that
 * matches the type, and replaces placeholders in the template, chiefly [Item List], with an HTML
 * table whose columns, titles and styles come from the template's own print-table definition. The
 * store counter travels through Session, so Page_Load must copy it from the query string before
 * the filler reads it.
 */
using System;
using System.Data;
using System.Text;
using Cylaza.Mediware.CAS.Domain;
using System.Collections.Generic;
using System.Net.Mail;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using Microsoft.VisualBasic;

public partial class Store_StorePrint : System.Web.UI.Page
{
    /// <summary>
    /// Shared helper instance for parsing the template's print-table definition, formatting dates,
    /// writing the log file and emitting client script.
    /// </summary>
    GenFunction objGenFun = new GenFunction();

    /// <summary>
    /// Attaches Page_Load to the Load event here, before base initialisation, so the handler runs
    /// when the page loads.
    /// </summary>
    override protected void OnInit(EventArgs e)
    {
        this.Load += new EventHandler(this.Page_Load);
        base.OnInit(e);
    }

    /// <summary>
    /// Fills the print template of the query's Type (MR medicine requests, S store issue, SS
    /// store-to-store issue, anything else direct issue) for the slip SlNo.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The session value is overwritten only when the query carries StoreCounter. Otherwise the
        // value kept from an earlier request is the one GetStoreIssueDetails uses for store
        // parameters and the store-to-store query.
        if (Request.QueryString["StoreCounter"] != null)
        {
            Session["StoreCounter"] = Request.QueryString["StoreCounter"];
        }
        // A missing Type compares unequal to every literal, so it takes the same path as any
        // unrecognised value: the direct issue template and query.
        string type = Request.QueryString["Type"];
        string fileData;
        if (type == "MR")
        {
            // Template files are read outside any try block, so a missing or unreadable template
            // throws out of Page_Load instead of being logged by the filler's handler.
            fileData = File.ReadAllText(Server.MapPath("~/Templates/MedicineRequestPrint.htm"));
            GetMedicineRequestDetails(ref fileData);
        }
        else
        {
            fileData = File.ReadAllText(Server.MapPath(type == "S" ? "~/Templates/StoreIssuePrint.htm" : type == "SS" ? "~/Templates/StoreToStoreIssuePrint.htm" : "~/Templates/DirectStoreIssuePrint.htm"));
            // A missing SlNo arrives in the filler as null. Its Trim call then throws inside the
            // filler's try block and ends in the logged "Print Failed" message.
            GetStoreIssueDetails(ref fileData, Request.QueryString["SlNo"], type);
        }
        // fileData holds the template after whatever replacements succeeded. After an early
        // failure in the filler, the raw placeholders are what the page shows.
        PrintAreaDiv.InnerHtml = fileData;
    }

    /// <summary>
    /// Builds the item table and fills [Item List] and [IndentNo], plus [ReqDate] for type S,
    /// rewriting _FileData in place. Every exception is caught, logged and shown to the user as a
    /// script error, and none is rethrown to the caller.
    /// </summary>
    public void GetStoreIssueDetails(ref string _FileData, string SicSlNo, string type)
    {
        try
        {
            DataTable dtReport;
            int Slno = 0;
            StringBuilder sbBody = new StringBuilder();
            PharmacyStoreBLL objStoreBLL = new PharmacyStoreBLL();
            // Sums AMOUNT only while the Amount column is visible, because the addition sits
            // inside that column's case. Its footer cell is likewise only written when that column
            // is visible.
            decimal GrandTotal = 0;
            // Sums ISSUEDQTY over every row whether or not any quantity column is shown. Null
            // quantities are skipped.
            decimal Tot_iss_no = 0;
            // Stays empty when the counter has no store parameter row. The SS and direct queries
            // then receive an empty rate code, and the MRP column falls to the purchase rate.
            string sicrate = "";
            int grnqtydigit;
            int mrpdigit;
            int invdigit;
            DataTable dthsp = objStoreBLL.GetInventorySettingsForHospital();
            // Row 0 is read without a count check, so an empty settings table throws here and
            // lands in the catch block.
            mrpdigit = Convert.ToInt32(dthsp.Rows[0]["HON_DECIMAL"]);
            // invdigit sets the decimal places of every numeric cell and of the amount total.
            invdigit = Convert.ToInt32(dthsp.Rows[0]["HON_INVENTORYDECIMAL"]);
            DataTable dtStoreParaCter = objStoreBLL.GetStoreParams(Convert.ToString(Session["StoreCounter"]));
            if (dtStoreParaCter.Rows.Count > 0)
            {
                grnqtydigit = Convert.ToInt32(dtStoreParaCter.Rows[0]["PSN_GRNQTYDECIMAL"]);
                sicrate = Convert.ToString(dtStoreParaCter.Rows[0]["PSC_SIAMT"]);
            }

            bool bThreeCategory = false;
            // The template opts into three-letter categories with this exact HTML comment marker.
            // The Contains match is case-sensitive and ordinal.
            if (_FileData.Contains("<!--[CategoryInThree=Y]-->"))
            {
                bThreeCategory = true;
            }

            if (type == "S")
            {
                dtReport = objStoreBLL.GetStoreIssueItemDetails(SicSlNo.Trim());
            }
            else if (type == "SS")
            {
                dtReport = objStoreBLL.GetStoreToStoreIssueDetails(SicSlNo.Trim(), Convert.ToString(Session["StoreCounter"]), sicrate);
            }
            else
            {
                dtReport = objStoreBLL.GetDirectStoreIssueItemDetails(SicSlNo.Trim(), sicrate);
            }

            if (dtReport.Rows.Count > 0)
            {
                // The definition named "[Item List]" supplies the table, row and cell styles and
                // the ordered field list. Header, body and footer all walk the same Visible
                // fields, so their cells line up column by column.
                PrintTableList objPT = objGenFun.GetPrintTable(_FileData);
                PrintTable objTable = objPT.GetPrintTable("[Item List]");
                sbBody.AppendLine("<table id='tblproList'  cellspacing='0' cellpadding='2' style='" + objTable.TableStyle + "'>");
                sbBody.AppendLine("<thead>");
                sbBody.AppendLine("      <tr style='" + objTable.HeaderRowStyle + "' >");

                foreach (PrintField objField in objTable.Fields)
                {
                    if (objField.Visible)
                    {
                        // The field's own header style comes first and the table default follows
                        // it. Under CSS rules, the later declaration wins for any property set in
                        // both.
                        sbBody.AppendLine("<th style='" + objField.HeaderStyle + objTable.HeaderDefaultCellStyle + "'>" + objField.Title + "</th>");
                    }
                }
                sbBody.AppendLine("      </tr>");
                sbBody.AppendLine("     </thead>");
                sbBody.AppendLine("     <tbody >");

                for (int i = 0; i <= dtReport.Rows.Count - 1; i++)
                {
                    // One-based serial number printed in the Sl# column. It counts every returned
                    // row.
                    Slno = Slno + 1;
                    if (!Information.IsDBNull(dtReport.Rows[i]["ISSUEDQTY"]))
                    {
                        // The running sum passes through double and back to decimal. For example,
                        // quantities 2.5 and 3 give 5.5.
                        Tot_iss_no = Convert.ToDecimal(Convert.ToDouble(Tot_iss_no) + Convert.ToDouble(dtReport.Rows[i]["ISSUEDQTY"]));
                    }

                    sbBody.AppendLine("      <tr style='" + objTable.ItemRowStyle + "' >");
                    // A visible field whose Id has no case below gets a header cell and a footer
                    // cell but no body cell. Each new field Id therefore needs its own case to
                    // keep the columns aligned.
                    foreach (PrintField objField in objTable.Fields)
                    {
                        if (objField.Visible)
                        {
                            switch (objField.Id)
                            {
                                case "Sl#":

                                    sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'>" + Convert.ToString(Slno) + "</td>");
                                    break;

                                case "ItemCode":

                                    // ProperCase capitalises the first letter of each word and
                                    // lowers the rest, so "TAB PARA" prints as "Tab Para".
                                    sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'>" + Strings.StrConv(dtReport.Rows[i]["ITC_ALIAS"].ToString(), VbStrConv.ProperCase, 0) + "</td>");
                                    break;

                                case "Category":

                                    if (bThreeCategory)
                                    {
                                        // In three-letter category mode, only the first three
                                        // characters of the category (all of a shorter one) are
                                        // printed, upper-cased.
                                        sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'>" + Strings.Left(dtReport.Rows[i]["MEDCAT"].ToString(), 3).ToUpper() + "</td>");
                                    }
                                    else
                                    {
                                        sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'>" + dtReport.Rows[i]["MEDCAT"].ToString().ToUpper() + "</td>");
                                    }
                                    break;

                                case "Description":
                                    sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'>" + dtReport.Rows[i]["ITEMNAME"].ToString().ToUpper() + "</td>");
                                    break;

                                case "Manufacturer":
                                    sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'>" + Strings.StrConv(dtReport.Rows[i]["MFC_DESC"].ToString(), VbStrConv.ProperCase, 0) + "</td>");
                                    break;

                                case "Batch":
                                    // A null batch number gives an empty cell. A present batch
                                    // number is printed only when BATCHRQD is not null and is not
                                    // "N"; otherwise its cell is empty too.
                                    if (!Information.IsDBNull(dtReport.Rows[i]["BATCHNO"]))
                                    {
                                        if (!Information.IsDBNull(dtReport.Rows[i]["BATCHRQD"]))
                                        {
                                            if (Convert.ToString(dtReport.Rows[i]["BATCHRQD"]) == "N")
                                            {
                                                sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'></td>");
                                            }
                                            else
                                            {
                                                sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'>" + dtReport.Rows[i]["BATCHNO"].ToString().ToUpper() + "</td>");
                                            }
                                        }
                                        else
                                        {
                                            sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'></td>");
                                        }
                                    }
                                    else
                                    {
                                        sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'></td>");
                                    }
                                    break;

                                case "Exp.Date":
                                    if (!Information.IsDBNull(dtReport.Rows[i]["EXPDATE"]))
                                    {
                                        // The date is formatted as dd/MM/yyyy before ProperCase,
                                        // which leaves digits and slashes unchanged.
                                        sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'>" + Strings.StrConv(objGenFun.GetDateString(Convert.ToDateTime(dtReport.Rows[i]["EXPDATE"]), "dd/MM/yyyy"), VbStrConv.ProperCase, 0) + "</td>");
                                    }
                                    else
                                    {
                                        sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'></td>");
                                    }
                                    break;

                                case "Req.Qty":

                                    sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'>" + dtReport.Rows[i]["REQQTY"].ToString().ToUpper() + "</td>");
                                    break;

                                // Maps the unit code N to "No.", S to "Pack:" and B to "Box". Any
                                // other non-null code prints an empty cell, as a null does.
                                case "Unit":
                                    string strType = "";
                                    if (!Information.IsDBNull(dtReport.Rows[i]["SIC_UOMTYPE"]))
                                    {
                                        if (Convert.ToString(dtReport.Rows[i]["SIC_UOMTYPE"]) == "N")
                                        {
                                            strType = "No.";
                                        }
                                        else if (Convert.ToString(dtReport.Rows[i]["SIC_UOMTYPE"]) == "S")
                                        {
                                            strType = "Pack:";
                                        }
                                        else if (Convert.ToString(dtReport.Rows[i]["SIC_UOMTYPE"]) == "B")
                                        {
                                            strType = "Box";
                                        }
                                        sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'>" + strType + "</td>");
                                    }
                                    else
                                    {
                                        sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'></td>");
                                    }
                                    break;

                                case "RackNo":

                                    sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'>" + dtReport.Rows[i]["RKC_DESC"].ToString().ToUpper() + "</td>");
                                    break;

                                case "Iss.Qty":

                                    if (!Information.IsDBNull(dtReport.Rows[i]["SIN_UOMQTY"]))
                                    {
                                        // The last FormatNumber argument turns digit grouping off.
                                        // For example, 1234.5 with invdigit 2 prints "1234.50"
                                        // with no thousands separator.
                                        sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'>" + Strings.FormatNumber(Convert.ToDouble(dtReport.Rows[i]["SIN_UOMQTY"]), invdigit, TriState.UseDefault, TriState.UseDefault, TriState.False) + "</td>");
                                    }
                                    else
                                    {
                                        sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'></td>");
                                    }
                                    break;

                                case "Iss.Qty(No)":

                                    if (!Information.IsDBNull(dtReport.Rows[i]["ISSUEDQTY"]))
                                    {
                                        sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'>" + Strings.FormatNumber(Convert.ToDouble(dtReport.Rows[i]["ISSUEDQTY"]), invdigit, TriState.UseDefault, TriState.UseDefault, TriState.False) + "</td>");
                                    }
                                    else
                                    {
                                        sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'></td>");
                                    }
                                    break;

                                case "Bal.Qty":

                                    if (!Information.IsDBNull(dtReport.Rows[i]["BALQTY"]))
                                    {
                                        sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'>" + Strings.FormatNumber(Convert.ToDouble(dtReport.Rows[i]["BALQTY"]), invdigit, TriState.UseDefault, TriState.UseDefault, TriState.False) + "</td>");
                                    }
                                    else
                                    {
                                        sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'></td>");
                                    }
                                    break;

                                case "MRP":

                                    // The rate code "M" from the store parameters selects the MRP
                                    // value. Any other code, including the empty default, prints
                                    // ITN_PRATE under the same column title.
                                    if (sicrate == "M")
                                    {
                                        if (!Information.IsDBNull(dtReport.Rows[i]["MRP"]))
                                        {
                                            sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'>" + Strings.FormatNumber(Convert.ToDouble(dtReport.Rows[i]["MRP"]), invdigit, TriState.UseDefault, TriState.UseDefault, TriState.False) + "</td>");
                                        }
                                        else
                                        {
                                            sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'></td>");
                                        }
                                    }
                                    else
                                    {
                                        if (!Information.IsDBNull(dtReport.Rows[i]["ITN_PRATE"]))
                                        {
                                            sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'>" + Strings.FormatNumber(Convert.ToDouble(dtReport.Rows[i]["ITN_PRATE"]), invdigit, TriState.UseDefault, TriState.UseDefault, TriState.False) + "</td>");
                                        }
                                        else
                                        {
                                            sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'></td>");
                                        }
                                    }
                                    break;

                                case "ORIGINALMRP":
                                    if (!Information.IsDBNull(dtReport.Rows[i]["ITN_ORIGINALMRP"]))
                                    {
                                        sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'>" + Strings.FormatNumber(Convert.ToDouble(dtReport.Rows[i]["ITN_ORIGINALMRP"]), invdigit, TriState.UseDefault, TriState.UseDefault, TriState.False) + "</td>");
                                    }
                                    else
                                    {
                                        sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'></td>");
                                    }
                                    break;

                                case "Amount":

                                    if (!Information.IsDBNull(dtReport.Rows[i]["AMOUNT"]))
                                    {
                                        // The total is kept as an exact decimal sum and rounded to
                                        // invdigit only when the footer prints it.
                                        GrandTotal = GrandTotal + Convert.ToDecimal(dtReport.Rows[i]["AMOUNT"]);
                                        sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'>" + Strings.FormatNumber(Convert.ToDouble(dtReport.Rows[i]["AMOUNT"]), invdigit, TriState.UseDefault, TriState.UseDefault, TriState.False) + "</td>");
                                    }
                                    else
                                    {
                                        sbBody.AppendLine("<td style='" + objField.ItemStyle + objTable.ItemDefaultCellStyle + "'></td>");
                                    }
                                    break;
                            }
                        }
                    }
                    sbBody.AppendLine("      </tr>");
                }

                sbBody.AppendLine("     </tbody>");
                // The footer row is written after tbody closes rather than inside a tfoot. It
                // reuses the field list, so it has one cell per visible field.
                sbBody.AppendLine("<tr style='" + objTable.FooterRowStyle + "' >");
                foreach (PrintField objField in objTable.Fields)
                {
                    if (objField.Visible)
                    {
                        switch (objField.Id)
                        {
                            case "Iss.Qty":
                                // The "Total" label sits in the Iss.Qty column whenever that
                                // column is visible, even though that column's own sum is not
                                // printed.
                                sbBody.AppendLine("<td style='" + objField.FooterStyle + objTable.FooterDefaultCellStyle + "'>Total</td>");
                                break;

                            case "Amount":

                                sbBody.AppendLine("<td style='" + objField.FooterStyle + objTable.FooterDefaultCellStyle + "'>" + Strings.FormatNumber(Convert.ToDouble(GrandTotal), invdigit, TriState.UseDefault, TriState.UseDefault, TriState.False) + "</td>");
                                break;

                            case "Iss.Qty(No)":
                                // Tot_iss_no is printed with decimal's default ToString, not
                                // FormatNumber. With invdigit 2, body cells show "2.50" and "3.00"
                                // while the footer shows "5.5".
                                sbBody.AppendLine("<td style='" + objField.FooterStyle + objTable.FooterDefaultCellStyle + "'>" + Tot_iss_no + "</td>");
                                break;

                            default:
                                sbBody.AppendLine("<td style='" + objField.FooterStyle + objTable.FooterDefaultCellStyle + "'></td>");
                                break;
                        }
                    }
                }
                sbBody.AppendLine("</tr>");
                sbBody.AppendLine("     </table>");
                // String.Replace substitutes every occurrence of the placeholder in the template.
                // When the query returns no rows, this block is skipped and the placeholder text
                // stays.
                _FileData = _FileData.Replace("[Item List]", sbBody.ToString());
            }
            // The indent number is taken from the first row only. A null value clears the
            // placeholder instead.
            if (!Information.IsDBNull(dtReport.Rows[0]["INDENTNO"]))
            {
                _FileData = _FileData.Replace("[IndentNo]", Strings.StrConv(Convert.ToString(dtReport.Rows[0]["INDENTNO"]), VbStrConv.ProperCase, 0));
            }
            else
            {
                _FileData = _FileData.Replace("[IndentNo]", "");
            }
            // [ReqDate] is filled only for store issue slips. The other templates keep any such
            // placeholder text unchanged.
            if (type == "S")
            {
                if (!Information.IsDBNull(dtReport.Rows[0]["REQDATE"]))
                {
                    // "hh:mm tt" gives a 12-hour time with its AM/PM designator, upper-cased with
                    // the rest of the string.
                    _FileData = _FileData.Replace("[ReqDate]", objGenFun.GetDateString(Convert.ToDateTime(dtReport.Rows[0]["REQDATE"]), "dd/MM/yyyy hh:mm tt").ToUpper());
                }
                else
                {
                    _FileData = _FileData.Replace("[ReqDate]", "");
                }
            }
        }
        catch (Exception ex)
        {
            // Logs the method name, the exception message and the raw request URL together with
            // the exception object. The script then shows an error dialog, and control returns
            // normally to Page_Load, which still renders _FileData as far as it was filled.
            objGenFun.AddToLogFile("Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " , Exception: " + ex.Message + " Exception Path : " + Context.Request.RawUrl, ex, "", "");
            objGenFun.RunScript(this, "ShowError('Error','Print Failed ');", true);
        }
    }

}
