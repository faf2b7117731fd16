// Stands in for Xamarin.Forms.Platform.Android's start-up: Forms.Init (platform services with
// RuntimePlatform Android, device info, system resources, the [assembly: Dependency] services and
// the [assembly: ExportRenderer] handlers of the loaded assemblies), Forms.Context,
// ExportRendererAttribute, and Xamarin.Forms.Maps.Android's FormsMaps.Init.
namespace Xamarin.Forms
{
    using System;
    using System.Linq;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Platform.Android;

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type element, Type renderer)
        {
            Element = element;
            Renderer = renderer;
        }

        public Type Element { get; }
        public Type Renderer { get; }
    }

    public static class Forms
    {
        public static global::Android.Content.Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            Context = activity;
            if (IsInitialized)
            {
                return;
            }
            IsInitialized = true;
            Device.PlatformServices = new PlatformServices();
            Device.Info = new HostDeviceInfo();
            // The idiom is always Phone here, whatever the screen; Xamarin.Forms on Android
            // chooses Tablet when the smallest screen width is at least 600dp.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResourcesProvider());
            var register = typeof(DependencyService).GetMethods().Single(m => m.Name == "Register" && m.GetGenericArguments().Length == 1);
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                foreach (var attribute in assembly.GetCustomAttributesData())
                {
                    if (attribute.AttributeType == typeof(DependencyAttribute))
                    {
                        register.MakeGenericMethod((Type)attribute.ConstructorArguments[0].Value).Invoke(null, null);
                    }
                }
                foreach (ExportRendererAttribute export in assembly.GetCustomAttributes(typeof(ExportRendererAttribute), false))
                {
                    Stubs.Host.Renderers[export.Element] = export.Renderer;
                }
            }
        }
    }
}

namespace Xamarin
{
    public static class FormsMaps
    {
        /// <summary>The maps are the host's (Map keeps its pins and region): nothing to set up.</summary>
        public static void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle)
        {
        }
    }
}
