// Part of the phone stand-in (stubs/Phone): the platform's side of Forms.Init, which
// Xamarin.Forms has no back-end for on this machine, and the push service's token.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ElvoLor.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ElvoLor.Phone
{
    public static class Platform
    {
        /// <summary>
        /// Does what the platform project does before LoadApplication; mainThread posts an action
        /// to the thread that owns the pages.
        /// </summary>
        public static void Init(Action<Action> mainThread)
        {
            Device.PlatformServices = new PlatformServices(mainThread);
            Device.SetIdiom(TargetIdiom.Phone);
            // A phone's personal folder always exists; here it is ~/Documents, made if missing.
            Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();

            // On its first start the device gets a push token, as the push service would give it.
            try
            {
                TokenHelper.Read();
            }
            catch (IOException)
            {
                TokenHelper.Save(Guid.NewGuid().ToString());
            }
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                return new ResourceDictionary();
            }
        }

        class PlatformServices : IPlatformServices
        {
            readonly Action<Action> mainThread;

            public PlatformServices(Action<Action> mainThread)
            {
                this.mainThread = mainThread;
            }

            public bool IsInvokeRequired => false;

            public string RuntimePlatform => Device.Android;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => mainThread(action);

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            // Sizes matter only to a renderer, and this phone draws text.
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

            public Color GetNamedColor(string name) => Color.Default;

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();

            public Ticker CreateTicker() => throw new NotSupportedException("no animations on a text screen");

            public string GetHash(string input) => throw new NotSupportedException();

            public string GetMD5Hash(string input) => throw new NotSupportedException();

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            public void OpenUriAction(Uri uri) => throw new NotSupportedException();

            public void QuitApplication() => throw new NotSupportedException();
        }
    }
}
