/*
 * Loads document headers from ph87 and their detail lines from ct87sp into one DataSet, linked on
 * stt_rec. Headers are filtered by the form's shared where-clause plus an approval condition,
 * sorted newest first and optionally limited to First rows. The detail query reuses that filter,
 * order and limit in a subquery, so both tables cover the same documents. Lookup names are joined
 * in through SetDataRelation before each read.
 */
using System;
using System.Data;
using FA;
using FA.Data;


namespace FA.Business
{
    public class Mfctpd1 : BusinessTier
    {
        public Mfctpd1()
        {;}

        public override DataSet ReadData()
        {
            DataRelation myDataRelation;
            Table tableData1;
            Table tableData0;
            DataTable dataTable1;
            DataTable dataTable0;
            DataSet ds = new System.Data.DataSet("Poctpd1");

            try
            {
                base.Exception = null;

                tableData0 = new Table("ph87");
                tableData0.Group = PhGroup;
                // lpad on so_ct pads shorter numbers on the left, so "10" sorts ahead of "9" in
                // descending order instead of after it.
                tableData0.Order = PhOrder = "ngay_ct DESC, lpad(so_ct, 15) DESC";
                // Rows with lenh_sx_ecn_yn = 1 pass only when app_ecn_yn = 1; every other row
                // passes this part of the filter.
                tableData0.Where = PhWhere = DirForm.DirForm.strWhere + " and case when lenh_sx_ecn_yn = 1 then app_ecn_yn = 1 else 1 = 1 end";
                tableData0.First = First;
                tableData0.SetDataRelation("ten_kh", "ten_kh", "dmkh", "ma_kh", "dmkh", "ma_kh", "Ph87", null, null, false);
                tableData0.SetDataRelation("ten_vt", "ten_vt", "dmvt", "ma_vt", "dmvt", "ma_vt", "Ph87", null, null, false);
                tableData0.SetDataRelation("ten_dvt", "ten_dvt", "dmdvt", "dvt", "dmdvt", "dvt", "Ph87", null, null, false);
                tableData0.SetDataRelation("ten_bp", "ten_bp", "dmbp", "ma_bp", "dmbp", "ma_bp", "Ph87", null, null, false);
                tableData0.SetDataRelation("ten_gd", "ten_gd", "dmmagd", "ma_gd, ma_ct", "dmmagd", "ma_gd, ma_ct", "Ph87", "ma_ct = 'PD1'", null, true);
                // Read Data and Set PrimaryKey

                dataTable0 = tableData0.ReadData();
                dataTable0.PrimaryKey = new DataColumn[] { dataTable0.Columns["Stt_Rec"] };

                tableData1 = new Table("ct87sp");
                tableData1.Group = CtGroup;
                tableData1.Order = CtOrder = "stt_rec, ln";
                // With First set to 5, the subquery repeats the header ORDER BY and LIMIT 5, so
                // the details belong to exactly the same five headers.
                if (tableData0.First >= 0)
                {
                    tableData1.Where = CtWhere = " stt_rec IN (SELECT stt_rec from ph87 where " + tableData0.Where + " ORDER BY " + tableData0.Order
                        + " LIMIT " + tableData0.First + ")";
                }
                else
                {
                    tableData1.Where = CtWhere = " stt_rec IN (SELECT stt_rec from ph87 where " + tableData0.Where + " ORDER BY " + tableData0.Order + ")";
                }
                tableData1.SetDataRelation("ten_vt, gia_ton, sua_tk_vt, weight, volume, lo_yn, model", "ten_vt, gia_ton, sua_tk_vt, weight, volume, lo_yn, model", "dmvt", "ma_vt", "dmvt", "ma_vt", "Ct87sp", null, null, false);
                tableData1.SetDataRelation("sl_sp", "sl_sp", "dmbom", "ma_cau_truc", "dmbom", "ma_vt", "ct87sp", null, null, false);
                // Read Data and Set PrimaryKey

                dataTable1 = tableData1.ReadData();
                // A document has many lines, so only stt_rec plus ln is unique.
                dataTable1.PrimaryKey = new DataColumn[] { dataTable1.Columns["Stt_Rec"], dataTable1.Columns["Ln"] };

                // Add data tables and relation into the dataset.
                ds.Tables.Add(dataTable1);
                ds.Tables.Add(dataTable0);

                // Detail rows whose stt_rec has no header would break the constraint this relation
                // creates; the shared subquery prevents that.
                myDataRelation = new DataRelation("Ph_Ct", dataTable0.Columns["stt_rec"], dataTable1.Columns["stt_rec"]);

                ds.Relations.Add(myDataRelation);

                foreach (DataRow dr in dataTable0.Rows)
                {
                    dr["app_yn"] = 0;
                }
                AffectedRecords = tableData0.AffectedRecords;

                // The app_yn reset becomes the rows' original value rather than a pending change.
                ds.AcceptChanges();
                return ds;
            }

            catch (Exception ex)
            {
                // Callers detect failure through Exception; the DataSet returned holds whatever
                // was filled before the error.
                base.Exception = ex;
                AffectedRecords = 0;
                return ds;
            }
            finally
            {
                tableData1 = null;
                dataTable1 = null;
                tableData0 = null;
                dataTable0 = null;
            }
        }
    }
}
