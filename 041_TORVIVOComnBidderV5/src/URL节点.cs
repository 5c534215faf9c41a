/*
 * A node type that always reports zero errors and adds nothing else.
 */
namespace TORVIVO.ComnBidderV5
{
    public class URL节点 : G7节点
    {   
        public override int SumErrorCount()
        {
            return 0;
        }
    }
}
