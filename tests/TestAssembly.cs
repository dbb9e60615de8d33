using System.Threading;
using Xunit;

// The parts keep process-wide state (system properties, the locale, the preferences), so the
// tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute { }
}

namespace Tests
{
    static class TestAssembly
    {
        /// <summary>
        /// Mono's named-pipe services keep a pool thread each while they listen, and the CAD links'
        /// tests open many: a larger pool keeps the timers and socket callbacks of later tests
        /// from waiting for a new thread. The locale bundles are unpacked once a process, so that is
        /// done here from the test installation, before a test points cs.root at another.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            ThreadPool.SetMinThreads(64, 64);
            _ = Tests.RallaVik.TestInstall.Root;
            global::RallaVik.FlLocale.UnpackResources();
        }
    }
}
