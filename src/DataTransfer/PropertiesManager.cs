namespace DataTransfer
{
    /// <summary>
    /// Application properties; MainWindow creates it at start-up
    /// </summary>
    public class PropertiesManager
    {
        public PropertiesManager()
        {
        }
    }
}
