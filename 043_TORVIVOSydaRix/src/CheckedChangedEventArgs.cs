/*
 * Declares a parameterless void delegate, so its handlers receive no sender or event data.
 */
using TORVIVO.Framework;

namespace TORVIVO.SydaRix
{
    public delegate void CheckedChangedEventHandler();

}
