using System;
using System.IO;
using Autodesk.Factory.Utils.Exceptions;
using Xunit;

namespace Autodesk.Factory.Tests.AssetService
{
    /// <summary>Core finds the exception handlers of the loaded parts (the data-management library: see the Vault tests).</summary>
    public class PartJoinTests
    {
        [Fact]
        public void ExceptionHandlersAreFoundInLoadedParts()
        {
            var exception = new InvalidDataException();
            Assert.True(Handler.HandleException(exception));
            Assert.Same(exception, TestExceptionHandler.Handled);
        }
    }

    public class TestExceptionHandler : IExceptionHandler
    {
        public static Exception Handled;

        public bool HandleException(Exception ex)
        {
            Handled = ex;
            return ex is InvalidDataException;
        }
    }
}
