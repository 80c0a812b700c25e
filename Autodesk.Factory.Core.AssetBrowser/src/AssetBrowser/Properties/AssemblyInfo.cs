using System.Runtime.InteropServices;

// GlobalActionLocker names its machine-wide batch-download mutex after this GUID.
[assembly: Guid("5b0f2c8e-6f1d-4a7e-9c3b-2d84e1a7f6c9")]
