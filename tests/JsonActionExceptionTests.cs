/*
 * Round-trips a JSON action exception through BinaryFormatter to check that its code, its
 * arguments and its inner exception all survive.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using TrackIt.Application.Web.Framework.Common;
using TrackIt.Framework.ErrorHandling;
using Xunit;

namespace Tests
{
    public class JsonActionExceptionTests
    {
        [Fact]
        public void KeepsCodeArgumentsAndInnerExceptionAcrossSerialization()
        {
            var stream = new MemoryStream();
            // Mixed argument types, a string and an int, check that Parameters keeps each
            // element's type.
            new BinaryFormatter().Serialize(stream, new JsonActionException(new IOException("disk full"), ErrorCode.JsonActionFailed, "save", 2));
            stream.Position = 0;

            // Rewinding the stream above is needed, or Deserialize would read from its end.
            var copy = (JsonActionException)new BinaryFormatter().Deserialize(stream);

            Assert.Equal(ErrorCode.JsonActionFailed, copy.Code);
            Assert.Equal(new object[] { "save", 2 }, copy.Parameters);
            Assert.Equal("disk full", copy.InnerException.Message);
        }
    }
}
