/*
 * Declares a parameterless void delegate type for callbacks that take and return nothing.
 */
namespace DradaZo
{
    public delegate void DoHandler();
}
