/*
 * Holds the table's body rows in a public list that callers append to; each read of Rows returns a
 * new array holding that list's rows in the same order.
 */
using System.Collections.Generic;
using System.Linq;

namespace PictureWriter.WallamountNValTable
{
    class Data : Interface.Grid.Data
    {
        Header header;
        public Data(Header header)
        {
            this.header = header;
        }
        public List<Interface.Grid.Column[]> Rows_ = new List<Interface.Grid.Column[]>();
        public override Interface.Grid.Column[][] Rows
        {
            get
            {
                return Rows_.ToArray();
            }
        }
    }
}
