/*
 * Holds grid body rows: callers append column arrays to Rows_, and each Rows access returns a new
 * array of the list's current contents.
 */
using PictureWriter.Interface.Grid;
using System.Collections.Generic;

namespace PictureWriter.WallamountCalcTable
{
    class Data : PictureWriter.Interface.Grid.Data
    {
        Header header;
        public List<PictureWriter.Interface.Grid.Column[]> Rows_ = new List<Column[]>();

        public Data( Header header )
        {
            this.header = header;
        }

        public override Column[][] Rows => Rows_.ToArray();
    }
}
