/*
 * Holds one export entry: its name, three integer codes, nesting level and value.
 */
namespace CedxmControl
{
    partial class XmlExpItem
    {
        internal string szName;
        internal int eKind;
        internal int eType;
        internal int eProc;
        internal int iLevel;
        internal string sValue;
    }
}
