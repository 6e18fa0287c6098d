/*
 * Six auto-properties with no logic: three ints and three doubles, all zero until set.
 */
namespace jalronix
{
    public class YHEN
    {
        public int iKiri 
        {
            get; set;
        }
        public int iKflg 
        {
         
            get; set;
        }
        public int iIri {
      
            get; set;
        }
        public double rK 
        {
            get; set;
        }
        public double rDe 
        {
            get; set;
        } 
        public double rIriBack {
      
            get; set;
        }
    }
}
