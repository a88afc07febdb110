/*
 * Reply carrying one JSON string; it inherits ToString from BasePacket.
 */
namespace BrainPacket.ToClient.Misc
{
    public class HomeNews : BasePacket
    {
        public string JsonObject;

        public HomeNews(string jsonObject)
            : base()
        {
            JsonObject = jsonObject;
        }
    }
}
