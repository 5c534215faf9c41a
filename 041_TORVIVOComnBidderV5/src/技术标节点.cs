/*
 * Another PDF节点 subclass with no members, inheriting all of its behavior.
 */
namespace TORVIVO.ComnBidderV5
{
    public class 技术标节点 : PDF节点
    {

    }
}
