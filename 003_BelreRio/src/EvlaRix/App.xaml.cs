using System.Windows;

namespace EvlaRix
{
    /// <summary>
    /// Application entry class with no handlers of its own.
    /// </summary>
    public class App : Application
    {
    }

}
