using Xunit;

// The device loops (FiscalPrinterLoop.Instance, CardReaderLoop.Instance) and the LiteDB files are shared by the
// whole process, as in the app: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
