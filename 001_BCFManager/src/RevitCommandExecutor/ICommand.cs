namespace RevitCommandExecutor
{
    /// <summary>
    /// One user action of the main window, built by <see cref="CommandFactory"/> and run once.
    /// </summary>
    internal interface ICommand
    {
        void Execute();
    }
}
