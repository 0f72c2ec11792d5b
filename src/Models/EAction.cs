/*
 * Names four actions: opening settings, closing the app, rebooting and shutting down.
 */
namespace Launcher.Core.Models
{
    public enum EAction
    {
        OpenSetting = 0,
        CloseApp = 1,
        Reboot = 2,
        Shutdown = 3
    }
}
