// Stand-in for MiniJSON: pGen only names the namespace.
namespace MiniJSON
{
    public class Json
    {
    }
}
