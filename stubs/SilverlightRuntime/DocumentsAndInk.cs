// Stand-in for the System.Windows.Documents and System.Windows.Ink namespaces of the Silverlight
// runtime: one empty type each, only so that the page's using lines resolve.
namespace System.Windows.Documents
{
    public sealed class Run { }
}

namespace System.Windows.Ink
{
    public sealed class Stroke { }
}
