/*
 * Request that carries no fields; the type alone identifies it.
 */
namespace BrainPacket.ToServer.Misc
{
    public class HomeNews
    {
        public HomeNews()
        {
        }
    }
}
