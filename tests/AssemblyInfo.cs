// The tests share one scene per process: no parallel runs.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
