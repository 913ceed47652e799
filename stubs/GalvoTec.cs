// Stand-in for the GalvoTec.Helper library: the scripts only name its namespace and call nothing in it;
// a namespace resolves only where it holds a type, so it holds this empty one.
namespace GalvoTec.Helper
{
    internal static class Marker
    {
    }
}
