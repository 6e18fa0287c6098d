using CG;


namespace jalronix
{
    // 断面パラメータ
    public class Z3T {

        public double T1 { get; set; }// diameter or r or width
        public double T2 { get; set; }
        public double T3 { get; set; }// length or kakudo.

        public Z3T(double t1,double t2,double t3) {
            T1 = t1;
            T2 = t2;
            T3 = t3;
        }
    }
}
