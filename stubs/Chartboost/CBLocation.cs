// Stand-in for the Chartboost SDK (an ad service, not rebuilt): a named ad location.
namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        private readonly string _name;

        private CBLocation(string name)
        {
            _name = name;
        }

        public static CBLocation locationFromName(string name)
        {
            return name == Default._name ? Default : new CBLocation(name);
        }

        public override string ToString()
        {
            return _name;
        }

        public override bool Equals(object other)
        {
            return other is CBLocation location && location._name == _name;
        }

        public override int GetHashCode()
        {
            return _name.GetHashCode();
        }
    }

    /// <summary>
    /// Two errors only; the Chartboost SDK's enum has many more kinds of failure.
    /// </summary>
    public enum CBImpressionError
    {
        NoAdFound,
        Internal
    }
}
