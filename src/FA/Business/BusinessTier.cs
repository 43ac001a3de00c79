/*
 * Base of a business object whose ReadData returns a DataSet; frmList.Refresh checks Exception
 * right after each read for an error to show.
 */
using System;
using System.Data;

namespace FA.Business
{
    public abstract class BusinessTier
    {
        public Exception Exception;
        // Header rows read at most; -1 reads all.
        public int First = -1;
        public int AffectedRecords;
        public string PhGroup, PhOrder, PhWhere;
        public string CtGroup, CtOrder, CtWhere;

        public abstract DataSet ReadData();
    }
}
