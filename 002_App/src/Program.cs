using System;
using System.Windows.Forms;
using App.Injection2;
using LoginFlow;

/// <summary>
/// The program's start: the dependency-injection kernel gives the
/// StartupController, which the splash runs when it is shown (update check, sign-in, subscription
/// check, project list, main window).
/// </summary>
internal static class Program
{
    [STAThread]
    private static void Main()
    {
        Application.Run(new SplashForm(ServiceLocator.Resolve<StartupController>()));
    }
}
