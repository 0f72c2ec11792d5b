/*
 * Names four back button states, covering press and manipulation progress.
 */
namespace Launcher.Core.Models
{
    public enum EBackBtnState
    {
        Normal = 0,
        Pressed = 1,
        NotManipulated = 2,
        OnManipulation = 3
    }
}
