namespace WallamountCalc
{
    public enum WALLAMOUNT_CALCULATION_MODE : ushort
    {
        /// <summary>
        /// ALL is 0x3F, the six check flags WAL to NVC; MAGNIFICATIONFULL and OLD2025 must be added
        /// separately.
        /// </summary>
        ALL = 0x3F,
        WAL = 0x01,
        QRT = 0x02,
        ECC = 0x04,
        DIR = 0x08,
        SBW = 0x10,
        NVC = 0x20,
        MAGNIFICATIONFULL = 0x40,
        OLD2025 = 0x80,
    }
}
