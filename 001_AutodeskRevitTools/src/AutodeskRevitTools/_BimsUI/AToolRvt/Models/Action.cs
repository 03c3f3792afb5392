/*
 * Names three ways to apply a change: Prepend, Append or Clear.
 */
namespace TELRANOR
{
    internal enum Action
    {
        Prepend = 0,
        Append = 1,
        Clear = 2
    }
}
