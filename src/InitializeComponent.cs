/*
 * Supplies each XAML-backed class's InitializeComponent, which builds that object from its
 * embedded XAML through Application.LoadComponent.
 */
using System;
using System.Windows;

namespace GuitarGame
{
    // What the phone SDK's build generates from each XAML file: InitializeComponent loads it.
    public partial class App
    {
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/GuitarGame;component/App.xaml", UriKind.Relative));
        }
    }

    public partial class MainPage
    {
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/GuitarGame;component/MainPage.xaml", UriKind.Relative));
        }
    }

    public partial class GamePage
    {
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/GuitarGame;component/GamePage.xaml", UriKind.Relative));
        }
    }
}
