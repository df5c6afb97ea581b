// Stand-in for the Windows Phone SDK's XAML compile step: for each .xaml AdditionalFile it writes the
// rest of the partial class that x:Class names, a field for each x:Name and InitializeComponent().
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;

namespace XamlGenerator
{
    [Generator]
    public class XamlGenerator : IIncrementalGenerator
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.AdditionalTextsProvider.Where(file => file.Path.EndsWith(".xaml"))
                .Combine(context.CompilationProvider.Select((compilation, _) => compilation.AssemblyName));
            context.RegisterSourceOutput(files, (output, file) => output.AddSource(Path.GetFileName(file.Left.Path) + ".g.cs", Generate(file.Left, file.Right)));
        }

        static string Generate(AdditionalText file, string assembly)
        {
            XElement root = XElement.Parse(file.GetText().ToString());
            string type = (string)root.Attribute(X + "Class");
            int dot = type.LastIndexOf('.');
            var named = root.Descendants().Where(e => e.Attribute(X + "Name") != null)
                .Select(e => (Name: (string)e.Attribute(X + "Name"), Type: TypeOf(e.Name))).ToList();
            var code = new StringBuilder();
            code.Append($"namespace {type.Substring(0, dot)}\n{{\n    partial class {type.Substring(dot + 1)}\n    {{\n");
            foreach (var e in named)
            {
                code.Append($"        internal global::{e.Type} {e.Name};\n");
            }
            // The SDK's generated InitializeComponent returns at once after its first call; this
            // one has no such guard and loads the XAML again on each call.
            code.Append("\n        public void InitializeComponent()\n        {\n");
            code.Append($"            global::System.Windows.Application.LoadComponent(this, new global::System.Uri(\"/{assembly};component/{Path.GetFileName(file.Path)}\", global::System.UriKind.Relative));\n");
            foreach (var e in named)
            {
                code.Append($"            {e.Name} = (global::{e.Type})FindName(\"{e.Name}\");\n");
            }
            return code.Append("        }\n    }\n}\n").ToString();
        }

        // The default xmlns is System.Windows.Controls; clr-namespace:X is X.
        static string TypeOf(XName tag)
        {
            string space = tag.NamespaceName;
            return (space.StartsWith("clr-namespace:") ? space.Substring(14).Split(';')[0] : "System.Windows.Controls") + "." + tag.LocalName;
        }
    }
}
