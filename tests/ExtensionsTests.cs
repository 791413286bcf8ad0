/*
 * Checks that DistinctBy keeps the first element for each key and pulls from its source only as it
 * is enumerated.
 */
using System.Linq;
using Xunit;

public class ExtensionsTests
{
    [Fact]
    public void DistinctByYieldsTheFirstElementPerKeyLazily()
    {
        int pulled = 0;
        var source = new[] { "apple", "avocado", "banana", "blueberry", "cherry" }.Select(s => { pulled++; return s; });
        var firsts = TORVILOR.Extensions.DistinctBy(source, s => s[0]);
        // Nothing is read until enumeration starts.
        Assert.Equal(0, pulled);
        Assert.Equal("apple", firsts.First());
        Assert.Equal(1, pulled);
        Assert.Equal(new[] { "apple", "banana", "cherry" }, firsts);
    }
}
