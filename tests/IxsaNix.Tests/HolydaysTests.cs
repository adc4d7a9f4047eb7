using System;
using Xunit;

namespace IxsaNix.Tests
{
    public class HolydaysTests
    {
        [Fact]
        public void Placeholder() { }
    }
}
