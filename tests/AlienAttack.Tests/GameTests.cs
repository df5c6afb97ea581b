using System;
using System.Windows;
using System.Windows.Controls;
using Xunit;

namespace AlienAttack.Tests
{
    public class GameTests
    {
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

        [Fact]
        public void StartShowsThePageWithNoPointsAndAMinute()
        {
            Assert.Same(app.RootFrame, app.RootVisual);
            Assert.Equal("0 Points", Find<TextBlock>("txtPoint").Text);
            Assert.Equal("60", Find<TextBlock>("txtTempo").Text);
            Assert.Equal(new Thickness(-190, 10, 190, -10), Find<Image>("nave01").Margin);
        }
    }
}
