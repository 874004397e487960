// Stand-in for the Silverlight browser plug-in, and no more: it creates App, raises Startup and takes
// RootVisual. Then it reads element names from standard input, one a line, and left-clicks each.
// After the start and after each click it prints the text of each visible TextBlock and the
// content of each visible Button.
using System;
using System.Windows;
using System.Windows.Controls;

namespace BrainVita.Host
{
    public static class Program
    {
        public static void Main()
        {
            App app = new App();
            PlugIn.Start(app);
            FrameworkElement root = (FrameworkElement)app.RootVisual;
            Console.WriteLine("[start]");
            Print(root);
            string name;
            while ((name = Console.ReadLine()) != null)
            {
                name = name.Trim();
                Console.WriteLine("[" + name + "]");
                if (root.FindName(name) is UIElement element)
                {
                    PlugIn.LeftClick(element);
                }
                else
                {
                    Console.Error.WriteLine("No element named '" + name + "'");
                }
                Print(root);
            }
        }

        private static void Print(UIElement element)
        {
            if (element == null || element.Visibility == Visibility.Collapsed)
            {
                return;
            }
            switch (element)
            {
                case TextBlock text:
                    Console.WriteLine("TextBlock: " + text.Text);
                    break;
                case Button button:
                    Console.WriteLine("Button: " + button.Content);
                    break;
                case UserControl control:
                    Print(control.Content);
                    break;
                case Panel panel:
                    foreach (UIElement child in panel.Children)
                    {
                        Print(child);
                    }
                    break;
            }
        }
    }
}
