namespace Ralrolix.AppBase
{
    /// <summary>
    /// Application settings.
    /// </summary>
    public static class AppSettings
    {
        /// <summary>
        /// Config id of the main database.
        /// </summary>
        public static readonly string MainDB = "Main";
    }
}
