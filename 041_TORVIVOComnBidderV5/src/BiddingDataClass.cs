using TORVIVO.Framework;
using System.Xml.Serialization;

namespace TORVIVO.ComnBidderV5
{
}
