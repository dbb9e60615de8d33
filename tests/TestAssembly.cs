using System;
using System.Collections;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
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
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => EndPipeWaits();
            _ = Tests.RallaVik.TestInstall.Root;
            global::RallaVik.FlLocale.UnpackResources();
        }

        /// <summary>
        /// Mono's named-pipe channel listener waits for its next client on two pool threads that the
        /// close of its service leaves waiting (one CAD service address each), and Mono can crash when
        /// it aborts them as the test domain unloads. A client connected to each pipe still served
        /// (Mono's own list of them) ends both waits first, and the threads get a moment to return.
        /// </summary>
        private static void EndPipeWaits()
        {
            var servers = (IDictionary)typeof(NamedPipeServerStream).GetNestedType("SharedServer", BindingFlags.NonPublic)
                .GetField("s_servers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            foreach (string path in servers.Keys.Cast<string>().ToList())
            {
                try
                {
                    using (var client = new NamedPipeClientStream(".", path))
                        client.Connect(1000);
                }
                catch (Exception e) when (e is IOException || e is TimeoutException)
                {
                }
            }
            Thread.Sleep(200);
        }
    }
}
