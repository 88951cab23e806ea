// Replacement of the Facebook SDK's copy of MiniJSON; it reads JSON as MiniJSON.Json does.
namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            return global::MiniJSON.Json.Deserialize(json);
        }
    }
}
