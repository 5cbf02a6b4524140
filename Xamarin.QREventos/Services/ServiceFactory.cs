namespace Xamarin.QREventos.Services
{
    /// <summary>
    /// Holds the one service of type T that the whole app shares.
    /// </summary>
    public static class ServiceFactory<T> where T : new()
    {
        public static T DefaultInstance { get; } = new T();

        public static T get()
        {
            return DefaultInstance;
        }
    }
}
