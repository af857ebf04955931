using System;
using System.IO;
using System.Text;
using bets;
using Xunit;

namespace adManager.Tests
{
    public class BetsFuncTests
    {
        [Fact]
        public void PrintRShowsTheTreeByDepth()
        {
            BetsNode root = new BetsNode();
            root.addNode("a", "1").addNode("b", "2");
            root.addNode("c", "3");

            Assert.Equal("Array(\n   [a] => 1\n   Array(\n      [b] => 2\n   )\n   [c] => 3\n)\n", BetsFunc.print_r(root, 0));
            Assert.Equal("", BetsFunc.print_r(null, 0));
        }

        [Fact]
        public void MonthByEnglishOrRussianName()
        {
            Assert.Equal(3, BetsFunc.getMonthByName("March"));
            Assert.Equal(12, BetsFunc.getMonthByName("DEC"));
            Assert.Equal(5, BetsFunc.getMonthByName("Май"));
            Assert.Equal(0, BetsFunc.getMonthByName("Smarch"));
        }

        [Fact]
        public void GmtAndUnixTime()
        {
            DateTime t = new DateTime(2020, 5, 1, 15, 0, 0);
            Assert.Equal(new DateTime(2020, 5, 1, 7, 0, 0), BetsFunc.timeConvertGmt(t, 3, -5));
            Assert.Equal(new DateTime(2020, 5, 1, 12, 0, 0), BetsFunc.timeGetZeroGmt(t, 3));
            Assert.Equal(new DateTime(2020, 5, 1, 20, 0, 0), BetsFunc.timeGetZeroGmt(t, -5));
            Assert.Equal(86400, BetsFunc.timeToUnix(new DateTime(1970, 1, 2)));
            Assert.Equal(new DateTime(1970, 1, 2), BetsFunc.timeFromUnix(86400));
        }

        [Fact]
        public void Md5OfKnownString()
        {
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", BetsFunc.getMd5("abc"));
        }

        [Fact]
        public void ParseUrlWithAndWithoutProtocolAndWww()
        {
            BetsNode url = BetsFunc.parseUrl("http://www.example.com/a/b/");
            Assert.Equal("http://www.example.com/a/b", url["Full"].getValue());
            Assert.Equal("http://", url["Protocol"].getValue());
            Assert.Equal("www.example.com/a/b", url["Short"].getValue());
            Assert.Equal("example.com/a/b", url["ShortNoWWW"].getValue());
            Assert.Equal("www.example.com", url["Host"].getValue());
            Assert.Equal("example.com", url["HostNoWWW"].getValue());
            Assert.Equal("/a/b/", url["Page"].getValue());

            url = BetsFunc.parseUrl("example.com");
            Assert.Equal("", url["Protocol"].getValue());
            Assert.Equal("example.com", url["Host"].getValue());
            Assert.Equal("example.com", url["HostNoWWW"].getValue());
            Assert.Equal("/", url["Page"].getValue());
        }

        [Fact]
        public void Base64RoundTripAndInvalidInput()
        {
            Encoding cp1251 = Encoding.GetEncoding(1251);
            Assert.Equal("Привет", BetsFunc.Base64Decode(BetsFunc.Base64Encode("Привет", cp1251), cp1251));
            Assert.Equal("", BetsFunc.Base64Decode("not base64!", cp1251));
        }

        [Fact]
        public void FileWriteAndGetContentsInCodePage1251()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Assert.Equal("", BetsFunc.file_get_contents(file));

            Assert.True(BetsFunc.file_write(file, false, "При"));
            Assert.True(BetsFunc.file_write(file, true, "вет"));
            Assert.Equal(new byte[] { 0xCF, 0xF0, 0xE8, 0xE2, 0xE5, 0xF2 }, File.ReadAllBytes(file));
            Assert.Equal("Привет", BetsFunc.file_get_contents(file));
        }

        [Fact]
        public void RandomValueAndBits()
        {
            for (int i = 0; i < 100; i++)
                Assert.InRange(BetsFunc.getRandomValue(5, 8), 5, 7);
            Assert.Throws<DivideByZeroException>(() => BetsFunc.getRandomValue(5, 5));

            Assert.True(BetsFunc.bitIsSet(5, 2));
            Assert.False(BetsFunc.bitIsSet(5, 1));
        }

        [Fact]
        public void ExploreUrlHandsItToTheShell()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + "/open", "#!/bin/sh\ntouch \"$(dirname \"$0\")/opened\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + dir + "/open").WaitForExit();

            Assert.True(BetsFunc.exploreUrl(dir + "/open"));
            for (int i = 0; i < 50 && !File.Exists(dir + "/opened"); i++)
                System.Threading.Thread.Sleep(100);
            Assert.True(File.Exists(dir + "/opened"));

            Assert.True(BetsFunc.exploreUrl("no-such-scheme://x"));
        }
    }
}
