/*
 * Contravariant single-argument delegate with no return value, like Action<T>.
 */
namespace TORVIVO.ComnBidderV5
{
    public delegate void InFunc<in T>(T arg);
}
