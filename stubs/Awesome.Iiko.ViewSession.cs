// Stand-in for Awesome.Iiko.ViewSession, which hosts plug-in windows: this plug-in shows none, so it does nothing.
namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
        }

        public static void Shutdown()
        {
        }
    }
}
