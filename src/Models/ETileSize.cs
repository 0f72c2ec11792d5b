/*
 * Names four tile sizes, from Small up to a Landscape shape.
 */
namespace Launcher.Core.Models
{
    public enum ETileSize
    {
        Small = 0,
        Medium = 1,
        Big = 2,
        Landscape = 3
    }
}
