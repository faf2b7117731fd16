using Xunit;

// The app keeps static state (settings, Application.Current, DependencyService): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
