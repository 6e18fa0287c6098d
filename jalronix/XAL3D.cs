using System.Xml.Serialization;

//----------┲
//          |
//  jalronix   | XAL3D.cs
//          |
//----------┺
namespace jalronix
{
}
