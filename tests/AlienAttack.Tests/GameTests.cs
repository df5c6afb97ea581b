using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Xunit;

namespace AlienAttack.Tests
{
    public class GameTests
    {
        /// <summary>
        /// xUnit makes a new GameTests for each test, and the Application constructor empties the
        /// stub's list of running timers, so timers started by earlier tests never tick here.
        /// </summary>
        App app = new App();
        MainPage page;

        public GameTests()
        {
            app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            page = (MainPage)app.RootFrame.Content;
        }

        T Find<T>(string name)
        {
            return (T)page.FindName(name);
        }

        Thickness[] Margins()
        {
            // Index i-1 holds ship nave0i, so before[2] below is nave03.
            return Enumerable.Range(1, 6).Select(i => Find<Image>("nave0" + i).Margin).ToArray();
        }

        static void Pass(double milliseconds)
        {
            DispatcherTimer.Pass(TimeSpan.FromMilliseconds(milliseconds));
        }

        [Fact]
        public void StartShowsThePageWithNoPointsAndAMinute()
        {
            Assert.Same(app.RootFrame, app.RootVisual);
            Assert.Equal("0 Points", Find<TextBlock>("txtPoint").Text);
            Assert.Equal("60", Find<TextBlock>("txtTempo").Text);
            Assert.Equal(new Thickness(-190, 10, 190, -10), Find<Image>("nave01").Margin);
        }

        [Fact]
        public void ShipsFly()
        {
            Thickness[] starts = Margins();
            Pass(50);
            Assert.Equal(starts.Select(s => new Thickness(s.Left + 10, s.Top + 10, s.Right - 10, s.Bottom - 10)), Margins());
        }

        [Fact]
        public void TapScoresAndSendsOnlyThatShipBack()
        {
            Pass(1000);
            Thickness[] before = Margins();
            Find<Image>("nave03").RaiseTap();
            // Only the tapped ship's entry changes, to the margin the tap sends it to; the other
            // five ships must not have moved.
            before[2] = new Thickness(-130, 90, 130, -90);
            Assert.Equal("10 Points", Find<TextBlock>("txtPoint").Text);
            Assert.Equal(before, Margins());
        }

        [Fact]
        public void AfterAMinuteTheScoreIsShownAndANewGameBegins()
        {
            Thickness[] starts = Margins();
            Find<Image>("nave05").RaiseTap();
            Pass(59000);
            Assert.Equal("1", Find<TextBlock>("txtTempo").Text);
            TextWriter console = Console.Out;
            var shown = new StringWriter();
            Console.SetOut(shown);
            // This last second ends the game; the stub MessageBox prints the score to standard
            // output, which is captured here and then restored.
            Pass(1000);
            Console.SetOut(console);
            Assert.Equal("Congratulation. \r\nYour score is: 10 Points" + Environment.NewLine, shown.ToString());
            Assert.Equal("60", Find<TextBlock>("txtTempo").Text);
            Assert.Equal("0 Points", Find<TextBlock>("txtPoint").Text);
            Assert.Equal(starts, Margins());
        }

        [Fact]
        public void MoveTurnsAtEachEdgeAndNotShortOfIt()
        {
            // Near the right and bottom edges, one Move reaches 190,700 and the next turns back to
            // 180,690 rather than going further.
            var image = new Image { Width = 100, Height = 100, Margin = new Thickness(180, 690, -180, -690) };
            var nave = new Nave { thisNave = image };
            nave.Move();
            Assert.Equal(new Thickness(190, 700, -190, -700), image.Margin);
            nave.Move();
            Assert.Equal(new Thickness(180, 690, -180, -690), image.Margin);
            image.Margin = new Thickness(-180, 10, 180, -10);
            nave.Move();
            Assert.Equal(new Thickness(-190, 0, 190, 0), image.Margin);
            nave.Move();
            Assert.Equal(new Thickness(-180, 10, 180, -10), image.Margin);
        }
    }
}
