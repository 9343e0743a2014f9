using System;
using System.Diagnostics;
using System.Windows.Input;

namespace Galmeria.DotNetExtras.IO.Uris
{
    /// <summary>
    /// Opens the command parameter, a URL given as string or Uri, in the default browser.
    /// </summary>
    public class NavigateToUrlCommand : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            Process.Start(parameter.ToString());
        }
    }
}
