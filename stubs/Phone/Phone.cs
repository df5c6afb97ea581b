// Plain stand-in for the Windows Phone Silverlight runtime and shell (assembly Microsoft.Phone), with
// only the members that AlienAttack, its XAML, the start and the tests use. It draws nothing:
// LoadComponent builds a XAML resource into objects, DispatcherTimer runs on a clock that
// DispatcherTimer.Pass moves, and MessageBox.Show writes to standard output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        public Application()
        {
            Current = this;
            DispatcherTimer.Running.Clear();
        }

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        /// <summary>
        /// Nothing in this stub raises UnhandledException, while Silverlight raises it for
        /// exceptions left unhandled on the UI thread.
        /// </summary>
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Build(component, Xaml(resourceLocator, out _).Root, component);
        }

        // The class that the XAML resource's x:Class names, or null when the uri names no page.
        internal static Type PageType(Uri uri)
        {
            XDocument xaml = Xaml(uri, out Assembly assembly);
            return xaml == null ? null : assembly.GetType((string)xaml.Root.Attribute(X + "Class"));
        }

        // "/Assembly;component/File.xaml", or "/File.xaml" in the application's own assembly.
        static XDocument Xaml(Uri uri, out Assembly assembly)
        {
            string[] parts = uri.OriginalString.TrimStart('/').Split(";component/");
            assembly = parts.Length == 2 ? Assembly.Load(parts[0]) : Current.GetType().Assembly;
            Stream stream = assembly.GetManifestResourceStream(parts[parts.Length - 1]);
            return stream == null ? null : XDocument.Load(stream);
        }

        static void Build(object target, XElement element, object root)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                PropertyInfo property = target.GetType().GetProperty(name);
                EventInfo handler = target.GetType().GetEvent(name);
                // Only double, Thickness and string properties are set from attributes here; any
                // other property type is skipped silently, while Silverlight's XAML parser
                // converts it through a type converter or fails.
                if (property?.PropertyType == typeof(double))
                {
                    property.SetValue(target, Number(attribute.Value));
                }
                else if (property?.PropertyType == typeof(Thickness))
                {
                    double[] n = attribute.Value.Split(',').Select(Number).ToArray();
                    property.SetValue(target, n.Length == 1 ? new Thickness(n[0], n[0], n[0], n[0]) : new Thickness(n[0], n[1], n[2], n[3]));
                }
                else if (property?.PropertyType == typeof(string))
                {
                    property.SetValue(target, attribute.Value);
                }
                else if (handler != null)
                {
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, root, attribute.Value));
                }
                if (attribute.Name == X + "Name")
                {
                    ((FrameworkElement)root).Names[attribute.Value] = target;
                }
            }
            foreach (XElement child in element.Elements())
            {
                string[] tag = child.Name.LocalName.Split('.');
                if (tag.Length == 2)
                {
                    // A property element, such as Application.ApplicationLifetimeObjects.
                    IList list = target.GetType().GetProperty(tag[1])?.GetValue(target) as IList;
                    foreach (XElement item in child.Elements())
                    {
                        list.Add(Create(item, root));
                    }
                }
                else if (target is Grid grid)
                {
                    grid.Children.Add((FrameworkElement)Create(child, root));
                }
                else
                {
                    ((ContentControl)target).Content = Create(child, root);
                }
            }
        }

        static object Create(XElement element, object root)
        {
            string space = element.Name.NamespaceName;
            space = space.StartsWith("clr-namespace:") ? space.Substring(14).Split(';')[0] : "System.Windows.Controls";
            // Types are sought only in this stub's own assembly and the clr-namespace's assembly=
            // part is dropped, while Silverlight loads the assembly that the namespace names.
            object item = Activator.CreateInstance(typeof(Application).Assembly.GetType(space + "." + element.Name.LocalName));
            Build(item, element, root);
            return item;
        }

        static double Number(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
    }

    public class UIElement
    {
        public event EventHandler<GestureEventArgs> Tap;

        // Delivers a tap to the element, as a finger would.
        public void RaiseTap()
        {
            Tap?.Invoke(this, new GestureEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public string Name { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public Thickness Margin { get; set; }

        public object FindName(string name)
        {
            return Names.TryGetValue(name, out object item) ? item : null;
        }
    }

    public struct Thickness
    {
        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; }

        public double Top { get; }

        public double Right { get; }

        public double Bottom { get; }
    }

    public static class MessageBox
    {
        public static void Show(string messageBoxText)
        {
            // Returns nothing, unlike Silverlight's Show, which blocks on a dialog and returns a
            // MessageBoxResult.
            Console.WriteLine(messageBoxText);
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Controls
{
    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class Grid : FrameworkElement
    {
        public List<FrameworkElement> Children { get; } = new List<FrameworkElement>();
    }

    public class Image : FrameworkElement
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : EventArgs
    {
    }
}

namespace System.Windows.Media.Animation
{
    // Nothing here is used: the class only gives the namespace that MainPage.xaml.cs imports.
    internal class Storyboard
    {
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }
}

namespace System.Windows.Threading
{
    public class DispatcherTimer
    {
        internal static readonly List<DispatcherTimer> Running = new List<DispatcherTimer>();
        static TimeSpan now;
        TimeSpan due;

        public TimeSpan Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            due = now + Interval;
            // Starting a timer that is already running adds it to the list again, so it ticks
            // twice per interval, while a Silverlight timer ticks once per interval however often
            // Start is called.
            Running.Add(this);
        }

        // Lets the span pass on the clock, firing each tick that falls due in it, in time order.
        public static void Pass(TimeSpan span)
        {
            TimeSpan end = now + span;
            DispatcherTimer next;
            while ((next = Running.Where(t => t.due <= end).OrderBy(t => t.due).FirstOrDefault()) != null)
            {
                now = next.due;
                next.due += next.Interval;
                next.Tick?.Invoke(next, EventArgs.Empty);
            }
            now = end;
        }
    }
}

namespace Microsoft.Phone.Controls
{
    using System.Windows;
    using System.Windows.Navigation;

    public class PhoneApplicationPage : ContentControl
    {
    }

    public class PhoneApplicationFrame : ContentControl
    {
        public event EventHandler<NavigationEventArgs> Navigated;

        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        // Opens the page whose XAML the uri names; a uri that names no page raises NavigationFailed.
        public bool Navigate(Uri source)
        {
            Type page = Application.PageType(source);
            if (page == null)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
                return false;
            }
            // The page is built and Navigated raised before Navigate returns, while Silverlight
            // completes a navigation asynchronously.
            Content = Activator.CreateInstance(page);
            Navigated?.Invoke(this, new NavigationEventArgs());
            return true;
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        /// <summary>
        /// Nothing in this stub raises these four lifecycle events, while the phone raises
        /// Launching at a fresh start and the others as the app is left, resumed or closed.
        /// </summary>
        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public event EventHandler<ClosingEventArgs> Closing;
    }

    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }
}
