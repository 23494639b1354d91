/*
 * Builds the parameterised queries behind the store prints and returns DataAccess's table
 * unchanged. The three issue queries share one column list. Store issues (type S) take the stored
 * line amount. Store-to-store (SS) and direct (D) issues compute the amount from the issued
 * quantity and the rate setting passed in, and SS also keeps only the given store's lines.
 */
using System.Data;
using Cylaza.Mediware.CAS.Core;
using Npgsql;

namespace Cylaza.Mediware.CAS.Domain
{
    public class PharmacyStoreBLL
    {
        // The item lines of one issue, with the columns that the print reads. {0} is the AMOUNT
        // expression; @type picks the issue source.
        private const string IssueLinesSql =
            "SELECT itc_alias, itc_medcat AS medcat, itc_desc AS itemname, mfc_desc, sic_batchno AS batchno, itc_batchrqd AS batchrqd," +
            " sic_expdate AS expdate, sin_reqqty AS reqqty, sic_uomtype, rkc_desc, sin_uomqty, sin_issuedqty AS issuedqty," +
            " sin_reqqty - sin_issuedqty AS balqty, itn_mrp AS mrp, itn_prate, itn_originalmrp, {0} AS amount," +
            " sic_indentno AS indentno, sic_reqdate AS reqdate" +
            " FROM store_issue JOIN item ON itc_code = sic_itemcode" +
            " LEFT JOIN manufacturer ON mfc_code = itc_mfccode LEFT JOIN rack ON rkc_code = itc_rkccode" +
            " WHERE sic_type = @type AND sic_slno = @slno";

        // Issues priced by the store's setting: "M" at MRP, anything else at the purchase rate.
        private const string RatedAmount = "sin_issuedqty * CASE WHEN @rate = 'M' THEN itn_mrp ELSE itn_prate END";

        public DataTable GetInventorySettingsForHospital()
        {
            // There is no WHERE clause, so every hospital row comes back.
            return DataAccess.GetDataTable("SELECT hon_decimal, hon_inventorydecimal FROM hospital");
        }

        public DataTable GetStoreParams(string storeCounter)
        {
            // An unknown counter gives an empty table, not an error.
            return DataAccess.GetDataTable("SELECT psn_grnqtydecimal, psc_siamt FROM store WHERE psc_counter = @counter",
                new NpgsqlParameter("counter", storeCounter));
        }

        public DataTable GetStoreIssueItemDetails(string slNo)
        {
            // Lines come out by line number whatever order they were stored in; balqty is
            // requested less issued, so 30 requested and 20 issued gives 10.
            return DataAccess.GetDataTable(string.Format(IssueLinesSql, "sin_amount") + " ORDER BY sin_lineno",
                new NpgsqlParameter("type", "S"), new NpgsqlParameter("slno", slNo));
        }

        public DataTable GetStoreToStoreIssueDetails(string slNo, string storeCounter, string rate)
        {
            // The store filter means a slip from another store returns no rows. Example: 10 issued
            // at MRP 2.50 with rate M gives 25.00.
            return DataAccess.GetDataTable(string.Format(IssueLinesSql, RatedAmount) + " AND sic_store = @store ORDER BY sin_lineno",
                new NpgsqlParameter("type", "SS"), new NpgsqlParameter("slno", slNo),
                new NpgsqlParameter("store", storeCounter), new NpgsqlParameter("rate", rate));
        }

        public DataTable GetDirectStoreIssueItemDetails(string slNo, string rate)
        {
            // Direct issues have no store filter, so the store matters only through the rate: 4
            // issued at purchase rate 1.75 gives 7.00.
            return DataAccess.GetDataTable(string.Format(IssueLinesSql, RatedAmount) + " ORDER BY sin_lineno",
                new NpgsqlParameter("type", "D"), new NpgsqlParameter("slno", slNo), new NpgsqlParameter("rate", rate));
        }

        /// <summary>The medicine requests with approval status status, in request order; an empty doctor or medicine filters nothing.</summary>
        public DataTable MedicineListforApproval(string doctor, string medicine, int status)
        {
            // The LEFT JOIN keeps requests with no substitute item and leaves itemname null for
            // them.
            return DataAccess.GetDataTable(
                "SELECT nrd_date, nrc_doctor AS doc_name, nrc_desc, itc_desc AS itemname, nrn_qty, nrc_manufacturer," +
                " nrc_pharmacologydetl, nrc_supplier, nrc_generic_desc, nrc_remarks" +
                " FROM medicine_request LEFT JOIN item ON itc_code = nrc_substitute" +
                " WHERE nrn_status = @status AND (@doctor = '' OR nrc_doctor = @doctor) AND (@medicine = '' OR nrc_desc = @medicine)" +
                " ORDER BY nrn_slno",
                new NpgsqlParameter("status", status), new NpgsqlParameter("doctor", doctor), new NpgsqlParameter("medicine", medicine));
        }

        public DataTable GetPurchaseOrderMasterData(string slNo)
        {
            // Gives an empty table when no purchase order has this serial. poc_amfromslno holds
            // the serial the order was amended from, as the amendment test chains T30 to T20 to
            // T10.
            return DataAccess.GetDataTable("SELECT poc_slno, po_no, poc_amfromslno FROM purchase_order WHERE poc_slno = @slno",
                new NpgsqlParameter("slno", slNo));
        }
    }
}
