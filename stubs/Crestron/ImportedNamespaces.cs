// Stand-in for two namespaces of the processor's SDK that the driver's files import but take no
// type from. C# needs an imported namespace to hold a type, so each holds one empty class.
namespace Crestron.SimplSharp.CrestronIO
{
    public static class ImportedOnly
    {
    }
}

namespace Crestron.SimplSharpPro
{
    public static class ImportedOnly
    {
    }
}
