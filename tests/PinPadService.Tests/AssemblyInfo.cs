using Xunit;

// the stand-ins listen on the fixed ports of their terminals
[assembly: CollectionBehavior(DisableTestParallelization = true)]
