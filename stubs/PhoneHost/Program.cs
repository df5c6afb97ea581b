// Plays the phone's part: starts AlienAttack on its first page, lets real time pass on the stand-in's
// clock until standard input ends, taps the element that each typed line names (nave01 ... nave06 are
// the ships), and once a second prints a line of what the screen shows.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Phone.Controls;

var app = new AlienAttack.App();
app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
var page = (PhoneApplicationPage)app.RootFrame.Content;
var typed = new BlockingCollection<string>();
new Thread(() =>
{
    string line;
    while ((line = Console.ReadLine()) != null)
    {
        typed.Add(line.Trim());
    }
    typed.CompleteAdding();
}) { IsBackground = true }.Start();

var clock = Stopwatch.StartNew();
TimeSpan passed = TimeSpan.Zero;
TimeSpan shown = TimeSpan.Zero;
while (!typed.IsCompleted)
{
    if (typed.TryTake(out string name, 10))
    {
        (page.FindName(name) as UIElement)?.RaiseTap();
    }
    TimeSpan now = clock.Elapsed;
    DispatcherTimer.Pass(now - passed);
    passed = now;
    if (now - shown >= TimeSpan.FromSeconds(1))
    {
        shown += TimeSpan.FromSeconds(1);
        Console.WriteLine(string.Join("  ", Screen(page.Content)));
    }
}

static IEnumerable<string> Screen(object element)
{
    return element switch
    {
        Image image => new[] { $"{image.Name} {image.Margin.Left},{image.Margin.Top}" },
        TextBlock text => new[] { text.Text },
        Grid grid => grid.Children.SelectMany(Screen),
        _ => Enumerable.Empty<string>()
    };
}
