using System.Xml.Serialization;

//----------┲
//          |
//  jalronix   | XAL2D.cs
//          |
//----------┺

namespace jalronix
{
}
