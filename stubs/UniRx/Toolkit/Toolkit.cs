// Stand-in for UniRx (the UniRx.Toolkit namespace): src imports it but uses none of its types, see README.md.
namespace UniRx.Toolkit
{
    internal static class NamespaceMarker
    {
    }
}
