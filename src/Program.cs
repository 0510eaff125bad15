namespace Boogeyman
{
#region Entry
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // The using block disposes the game and its graphics resources when Run returns, even
            // if Run throws an exception.
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
#endregion
}
