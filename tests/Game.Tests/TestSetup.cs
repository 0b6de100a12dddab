using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in keeps one scene in static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSetup
{
    // The billing stand-in's store account for the run: a fresh folder, not the user's.
    [ModuleInitializer]
    internal static void FreshStoreAccount()
    {
        Environment.SetEnvironmentVariable("UNITY_PURCHASING_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
    }
}
