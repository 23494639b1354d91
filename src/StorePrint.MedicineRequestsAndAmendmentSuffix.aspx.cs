/*
 * Renders parts of a store print page. One method turns the rows from MedicineListforApproval into
 * an HTML table and splices it into a print template at its "[Item List]" placeholder. The
 * template's own layout definition supplies the styles, column titles and which columns show. The
 * other method builds a purchase order's display number by walking its amendment chain back to the
 * original, then appending the amendment depth and the immediate parent's number. Both read data
 * through PharmacyStoreBLL and log any exception through objGenFun.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

using Microsoft.VisualBasic;

using Cylaza.Mediware.CAS.Core;
using Cylaza.Mediware.CAS.Core.Common;
using Cylaza.Mediware.CAS.Domain;


using System.Collections.Generic;

public partial class Store_StorePrint : System.Web.UI.Page
{
    /// <summary>
    /// _FileData is the template text, both read and rewritten. It holds the layout definition that
    /// GetPrintTable parses and the "[Item List]" placeholder that receives the generated table.
    /// </summary>
    public void GetMedicineRequestDetails(ref string _FileData)
    {
        try
        {
            DataTable dt;

            int sno = 0;
            StringBuilder sb = new StringBuilder();

            PharmacyStoreBLL objPharm = new PharmacyStoreBLL();
            PrintTableList printtablelist;
            PrintTable printtable;

            // Called with two empty strings and zero, so the filters are not narrowed here.
            dt = objPharm.MedicineListforApproval("", "", 0);

            // With no rows, _FileData is left unchanged, so the "[Item List]" placeholder stays in
            // the output as literal text.
            if (dt.Rows.Count > 0)
            {

                // The layout comes from the same template text that is later edited, so it must be
                // parsed before the Replace at the end.
                printtablelist = objGenFun.GetPrintTable(_FileData);


                // Looks up the layout entry whose key matches the placeholder text. Its styles,
                // field order and visibility drive both the header and the body.
                printtable = printtablelist.GetPrintTable("[Item List]");


                sb.AppendLine("<table id='tblproList'  cellspacing='0' cellpadding='2' style='" + printtable.TableStyle + "'>");

                sb.AppendLine("<thead>");
                sb.AppendLine("      <tr style='" + printtable.HeaderRowStyle + "' >");
                // Header cells follow the order of printtable.Fields and skip invisible ones. The
                // body loop below uses the same filter, so columns line up.
                foreach (PrintField printfield in printtable.Fields)
                {
                    if (printfield.Visible)
                    {
                        // The field's own header style comes before the table default in the style
                        // attribute.
                        sb.AppendLine("<th style='" + printfield.HeaderStyle + printtable.HeaderDefaultCellStyle + "'>" + printfield.Title + "</th>");

                    }
                }

                sb.AppendLine("      </tr>");

                sb.AppendLine("     </thead>");

                sb.AppendLine("     <tbody >");


                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    // Row counter starting at 1, equal to i + 1, used only by the "Sl#" column.
                    sno = sno + 1;
                    sb.AppendLine("      <tr style='" + printtable.ItemRowStyle + "' >");

                    foreach (PrintField printfield in printtable.Fields)
                    {
                        if (printfield.Visible)
                        {
                            // A visible field whose Id has no case here gets no cell in the body
                            // rows, even though it has a header cell. A new column needs both a
                            // layout entry and a case.
                            switch (printfield.Id)
                            {

                                case "Sl#":
                                    sb.AppendLine("<td style='" + printfield.ItemStyle + printtable.ItemDefaultCellStyle + "'>" + sno + "</td>");

                                    break;
                                case "Date":
                                    // Convert.ToDateTime throws on a DBNull date, which sends the
                                    // whole print into the catch block below. Unlike the other
                                    // cells, this value is not HTML-encoded.
                                    sb.AppendLine("<td style='" + printfield.ItemStyle + printtable.ItemDefaultCellStyle + "'>" + Strings.StrConv(objGenFun.GetDateString(Convert.ToDateTime(dt.Rows[i]["NRD_DATE"]), "dd/MM/yyyy"), VbStrConv.ProperCase) + "</td>");

                                    break;
                                case "Doctor":
                                    sb.AppendLine("<td style='" + printfield.ItemStyle + printtable.ItemDefaultCellStyle + "'>" + HttpUtility.HtmlEncode(Strings.StrConv(dt.Rows[i]["DOC_NAME"].ToString(), VbStrConv.Uppercase)) + "</td>");

                                    break;
                                case "Medicine":
                                    sb.AppendLine("<td style='" + printfield.ItemStyle + printtable.ItemDefaultCellStyle + "'>" + HttpUtility.HtmlEncode(Strings.StrConv(dt.Rows[i]["NRC_DESC"].ToString(), VbStrConv.ProperCase)) + "</td>");

                                    break;
                                case "SubStituteBrand":
                                    // Each optional column checks for DBNull and writes an empty
                                    // cell instead. This keeps the row's cell count equal to the
                                    // header's.
                                    if (!Information.IsDBNull(dt.Rows[i]["itemname"]))
                                    {
                                        sb.AppendLine("<td style='" + printfield.ItemStyle + printtable.ItemDefaultCellStyle + "'>" + HttpUtility.HtmlEncode(Strings.StrConv(dt.Rows[i]["itemname"].ToString(), VbStrConv.Uppercase)) + "</td>");
                                    }
                                    else
                                    {
                                        sb.AppendLine("<td style='" + printfield.ItemStyle + printtable.ItemDefaultCellStyle + "'></td>");
                                    }

                                    break;

                                case "Qty":
                                    // Convert.ToString turns DBNull into an empty string, so Qty
                                    // needs no null check.
                                    sb.AppendLine("<td style='" + printfield.ItemStyle + printtable.ItemDefaultCellStyle + "'>" + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[i]["NRN_QTY"])) + "</td>");

                                    break;
                                case "Manufacturer":
                                    if (!Information.IsDBNull(dt.Rows[i]["NRC_MANUFACTURER"]))
                                    {
                                        sb.AppendLine("<td style='" + printfield.ItemStyle + printtable.ItemDefaultCellStyle + "'>" + HttpUtility.HtmlEncode(Strings.StrConv(dt.Rows[i]["NRC_MANUFACTURER"].ToString(), VbStrConv.Uppercase)) + "</td>");
                                    }
                                    else
                                    {
                                        sb.AppendLine("<td style='" + printfield.ItemStyle + printtable.ItemDefaultCellStyle + "'></td>");
                                    }

                                    break;
                                case "PharmacologyDetl":
                                    if (!Information.IsDBNull(dt.Rows[i]["NRC_PHARMACOLOGYDETL"]))
                                    {
                                        sb.AppendLine("<td style='" + printfield.ItemStyle + printtable.ItemDefaultCellStyle + "'>" + HttpUtility.HtmlEncode(Strings.StrConv(dt.Rows[i]["NRC_PHARMACOLOGYDETL"].ToString(), VbStrConv.Uppercase)) + "</td>");
                                    }
                                    else
                                    {
                                        sb.AppendLine("<td style='" + printfield.ItemStyle + printtable.ItemDefaultCellStyle + "'></td>");
                                    }

                                    break;
                                case "Supplier":

                                    if (!Information.IsDBNull(dt.Rows[i]["NRC_SUPPLIER"]))
                                    {
                                        sb.AppendLine("<td style='" + printfield.ItemStyle + printtable.ItemDefaultCellStyle + "'>" + HttpUtility.HtmlEncode(Strings.StrConv(dt.Rows[i]["NRC_SUPPLIER"].ToString(), VbStrConv.Uppercase)) + "</td>");
                                    }
                                    else
                                    {
                                        sb.AppendLine("<td style='" + printfield.ItemStyle + printtable.ItemDefaultCellStyle + "'></td>");
                                    }

                                    break;
                                case "Generic":

                                    if (!Information.IsDBNull(dt.Rows[i]["NRC_GENERIC_DESC"]))
                                    {
                                        sb.AppendLine("<td style='" + printfield.ItemStyle + printtable.ItemDefaultCellStyle + "'>" + HttpUtility.HtmlEncode(Strings.StrConv(dt.Rows[i]["NRC_GENERIC_DESC"].ToString(), VbStrConv.Uppercase)) + "</td>");
                                    }
                                    else
                                    {
                                        sb.AppendLine("<td style='" + printfield.ItemStyle + printtable.ItemDefaultCellStyle + "'></td>");
                                    }

                                    break;

                                case "Remark":

                                    if (!Information.IsDBNull(dt.Rows[i]["NRC_REMARKS"]))
                                    {
                                        sb.AppendLine("<td style='" + printfield.ItemStyle + printtable.ItemDefaultCellStyle + "'>" + HttpUtility.HtmlEncode(Strings.StrConv(dt.Rows[i]["NRC_REMARKS"].ToString(), VbStrConv.Uppercase)) + "</td>");
                                    }
                                    else
                                    {
                                        sb.AppendLine("<td style='" + printfield.ItemStyle + printtable.ItemDefaultCellStyle + "'></td>");
                                    }

                                    break;

                            }
                        }
                    }

                    sb.AppendLine("      </tr>");

                }


                sb.AppendLine("     </tbody>");

                sb.AppendLine("     </table>");

                // Every occurrence of "[Item List]" in the template is replaced by the finished
                // table.
                _FileData = _FileData.Replace("[Item List]", sb.ToString());

            }
        }
        catch (Exception ex)
        {
            // Any failure, from the data call through the parsing or formatting, is logged with
            // the method name and request URL. The client-side ShowError script is then
            // registered, and _FileData keeps whatever it held before the Replace.
            string Script = "";

            Script += "ShowError('Error','Print Failed ');";

            objGenFun.AddToLogFile("Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " , Exception: " + ex.Message + " Exception Path : " + System.Web.HttpContext.Current.Request.RawUrl, ex, "", "");

            objGenFun.RunScript(this, Script, true);
        }
    }

    /// <summary>
    /// POCSLNO is the serial of the order to describe. PONumber is printed as given and is not
    /// looked up. POPrefix is prepended with no separator. Example: C is amended from B, and B from
    /// A, where A has no parent. This yields "PONumber - AMD 2(B's PO_NO)".
    /// </summary>
    public string GetAmendmentSuffixPO(string POCSLNO, string PONumber, string POPrefix = "")
    {
        try
        {
            PharmacyStoreBLL bll = new PharmacyStoreBLL();

            // A null POCSLNO throws here, which lands in the catch and returns "".
            string slNo = POCSLNO.Trim();
            int amendCount = 0;
            string immediateParentPONumber = "";

            // Each pass loads one order and moves slNo to its parent through POC_AMFROMSLNO. The
            // count therefore equals the number of parent links followed.
            while (!string.IsNullOrEmpty(slNo))
            {
                DataTable dt = bll.GetPurchaseOrderMasterData(slNo);
                // A missing row ends the walk and keeps the count reached so far.
                if (dt == null || dt.Rows.Count == 0)
                    break;

                DataRow row = dt.Rows[0];

                // Parent's SlNo for the next iteration.
                string parentSlNo = Information.IsDBNull(row["POC_AMFROMSLNO"])
                    ? ""
                    : row["POC_AMFROMSLNO"].ToString().Trim();

                // An order with an empty or DBNull parent link is the original, so it adds nothing
                // to the count.
                if (string.IsNullOrEmpty(parentSlNo))
                    break; // reached the original

                // Tracing the example: at C the count becomes 1, at B it becomes 2, and at A the
                // loop ends.
                amendCount++;

                // Capture the immediate parent's PO number on the first hop
                if (amendCount == 1)
                {
                    // Only the first hop costs an extra lookup, to read the parent's PO_NO for the
                    // bracketed part. If that lookup finds no row, the brackets stay empty.
                    DataTable dtParent = bll.GetPurchaseOrderMasterData(parentSlNo);
                    if (dtParent != null && dtParent.Rows.Count > 0)
                    {
                        immediateParentPONumber = dtParent.Rows[0]["PO_NO"].ToString().Trim();
                    }
                }

                // Moves up one level. The parent's own row is fetched again at the top of the next
                // pass.
                slNo = parentSlNo;
            }

            // An order that was never amended prints as the prefix plus the trimmed number, with
            // no suffix.
            if (amendCount == 0)
                return POPrefix + PONumber.Trim();

            // Format: PONumber - AMD n(Parent_PONumber)
            return POPrefix + PONumber.Trim() + " - AMD " + amendCount.ToString() + "(" + immediateParentPONumber + ")";
        }
        catch (Exception ex)
        {
            // On failure, the caller gets an empty string rather than an exception.
            objGenFun.AddToLogFile("Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " , Exception: " + ex.Message + " Exception Path : " + System.Web.HttpContext.Current.Request.RawUrl, ex, "", "");
            return "";
        }
    }
}
