/*
 * Checks that FinaUsb lists "/" for type 3 drives and nothing for type 9.
 */
using System.Linq;
using CDUsbDisk;
using Xunit;

public class DiskFindTests
{
    [Fact]
    public void FinaUsbListsTheDrivesOfTheGivenType()
    {
        var disks = new DiskFind();
        Assert.Contains("/", disks.FinaUsb("3").Cast<string>());
        Assert.Empty(disks.FinaUsb("9"));
    }
}
