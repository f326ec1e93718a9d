using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace AutoUpdater
{
    /// <summary>
    /// What an application tells the updater about itself
    /// </summary>
    public interface IAutoUpdater
    {
        string ApplicationName { get; }
        string ApplicationID { get; }
        Assembly ApplicationAssembly { get; }
        ImageSource ApplicationIcon { get; }
        Uri UpdateXmlLocation { get; }
        Window Context { get; }
    }
}
