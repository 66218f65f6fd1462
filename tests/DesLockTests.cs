using Des;
using Xunit;

public class DesLockTests
{
    private readonly DesLock des = new DesLock("vodkey01x", "lockkey2");

    [Fact]
    public void DecryptDESGivesBackWhatEncryptDESSealed()
    {
        string text = "点歌 room 12: 月亮代表我的心";
        string sealedText = des.EncryptDES(text);
        Assert.NotEqual(text, sealedText);
        Assert.Equal(text, des.DecryptDES(sealedText));
    }

    [Fact]
    public void EncryptDESGivesNullWhenTheKeyIsNoDesKey()
    {
        // Eight characters, but 24 bytes in UTF-8: no DES key, so nothing may go out as plain text.
        Assert.Null(new DesLock("vodkey01", "密钥密钥密钥密钥").EncryptDES("点歌 42"));
    }

    [Fact]
    public void RandstrGivesThatManyLettersFromItsTable()
    {
        string letters = des.Randstr(30);
        Assert.Equal(30, letters.Length);
        Assert.All(letters, c => Assert.Contains(c, "abcDefghijKLmNOpQRstuvWXYZ"));
    }
}
