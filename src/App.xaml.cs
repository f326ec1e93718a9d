using System.Windows;

namespace FileToOracle
{
    /// <summary>
    /// APP CLASS
    /// </summary>
    public partial class App : Application
    {
    }
}
