/*
 * Holds lists of the three foundation section kinds and fills them from a text file whose lines
 * start with BETA, NUNO or SLAB, followed by space-separated fields. LoadFromConfig clears every
 * list first, so loading replaces rather than merges. Copy builds an independent copy through each
 * kind's copy constructor, and ExactEquals compares two masters by a combined hash that includes
 * names and numbers.
 */
using System.Linq;

namespace GARROLIN.YousoUI
{
    public class CadYousoBUZAIX_KisoDanmen_Master
    {
        public System.Collections.Generic.List<CadYousoBUZAIXDanmen.CBETA> BETAs { get; } = new System.Collections.Generic.List<CadYousoBUZAIXDanmen.CBETA>();
        public System.Collections.Generic.List<CadYousoBUZAIXDanmen.CNUNO> NUNOs { get; } = new System.Collections.Generic.List<CadYousoBUZAIXDanmen.CNUNO>();
        public System.Collections.Generic.List<CadYousoBUZAIXDanmen.CSLAB> SLABs { get; } = new System.Collections.Generic.List<CadYousoBUZAIXDanmen.CSLAB>();
        public bool IsEmpty() => !BETAs.Any() && !NUNOs.Any() && !SLABs.Any();
        public bool ExactEquals(CadYousoBUZAIX_KisoDanmen_Master other)
        {
            if (System.Object.ReferenceEquals(other, null))
            {
                return false;
            }
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }
            if (this.GetType() != other.GetType())
            {
                return false;
            }
            // After the null, identity and type checks, the result rests on GetExactHashCode
            // alone.
            return GetExactHashCode() == other.GetExactHashCode();
        }
        public int GetExactHashCode()
        {
            // XORs each item's exact hash into a seed of 17, so reordering items within or across
            // the lists gives the same value.
            int hash = 17;
            BETAs.ForEach(a => hash ^= a.GetExactHashCode());
            NUNOs.ForEach(a => hash ^= a.GetExactHashCode());
            SLABs.ForEach(a => hash ^= a.GetExactHashCode());
            return hash;

        }
        public CadYousoBUZAIX_KisoDanmen_Master Copy()
        {
            var ret = new CadYousoBUZAIX_KisoDanmen_Master();
            foreach (var p in this.BETAs)
                ret.BETAs.Add(new CadYousoBUZAIXDanmen.CBETA(p));
            foreach (var p in this.NUNOs)
                ret.NUNOs.Add(new CadYousoBUZAIXDanmen.CNUNO(p));
            foreach (var p in this.SLABs)
                ret.SLABs.Add(new CadYousoBUZAIXDanmen.CSLAB(p));
            return ret;
        }
        public void Clear()
        {
            this.BETAs.Clear();
            this.NUNOs.Clear();
            this.SLABs.Clear();
        }

        public static CadYousoBUZAIX_KisoDanmen_Master LoadConfig(string strConfigFilePath)
        {
            CadYousoBUZAIX_KisoDanmen_Master ret = new CadYousoBUZAIX_KisoDanmen_Master();
            ret.LoadFromConfig(strConfigFilePath);
            return ret;
        }


        public bool LoadFromConfig(string strConfigFileName)
        {
            // Clearing first means a null or empty path, a missing file, or a file with no usable
            // lines all return false with empty lists.
            Clear();
            if (string.IsNullOrEmpty(strConfigFileName))
            {
                return false;
            }
            if (System.IO.File.Exists(strConfigFileName))
            {
                using (var cs = new System.IO.StreamReader(strConfigFileName))
                {
                    string lin;
                    while ((lin = cs.ReadLine()) != null)
                    {
                        if (!string.IsNullOrEmpty(lin))
                        {
                            // A run of spaces counts as one separator, so "SLAB F1 3 20 150" gives
                            // five fields, with 20 as t2 and 150 as t1.
                            string[] flds = lin.Trim().Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                            // A line needs a tag, a name, a number and at least one dimension.
                            // Shorter lines are skipped, which also keeps the constructors'
                            // flds[1] and flds[2] reads in range.
                            if (flds.Length > 3)
                            {
                                // string.Compare is case-sensitive here, so a line tagged "beta"
                                // is ignored, as is any line with another tag.
                                if (string.Compare("BETA", flds[0]) == 0)
                                    BETAs.Add(new CadYousoBUZAIXDanmen.CBETA(flds));

                                if (string.Compare("NUNO", flds[0]) == 0)
                                    NUNOs.Add(new CadYousoBUZAIXDanmen.CNUNO(flds));

                                if (string.Compare("SLAB", flds[0]) == 0)
                                    SLABs.Add(new CadYousoBUZAIXDanmen.CSLAB(flds));
                            }
                        }
                    }
                }
            }

            return BETAs.Any() || NUNOs.Any() || SLABs.Any();
        }


    }
}
