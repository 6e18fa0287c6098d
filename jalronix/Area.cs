using System.Xml.Serialization;

namespace jalronix
{
}
