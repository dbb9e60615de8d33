using Xunit;

// The parts keep process-wide state (system properties, the locale, the preferences), so the
// tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
