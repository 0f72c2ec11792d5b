/*
 * Names the two layouts: items in a line or a grid.
 */
namespace Launcher.Core.Models
{
    public enum EVisualState
    {
        Line = 0,
        Grid = 1
    }
}
