// Stand-in for Awesome.Iiko.ViewSession, the terminal's UI session, which no registry serves: the
// plug-in only opens and shuts it, and there is no terminal screen here to draw on.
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
