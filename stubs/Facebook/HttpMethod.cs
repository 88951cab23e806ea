// Stand-in for the Facebook SDK (sign-in service): the Graph request methods.
namespace Facebook
{
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }
}
