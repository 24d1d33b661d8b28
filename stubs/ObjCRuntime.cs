// Stand-in for Xamarin.Mac's ObjCRuntime where there is no macOS: the selector a button sends.
namespace ObjCRuntime
{
    public class Selector
    {
        public Selector(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
