using System.IO;
using Seo;
using Xunit;

namespace adManager.Tests
{
    public class SoftConfigTests
    {
        [Fact]
        public void LoadSetSaveAndLoadAgain()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "a=1\r\nno equals sign\r\nb=x\r\na=2\r\nc=b=c\r\n");
            SoftConfig config = new SoftConfig();

            Assert.True(config.load(file));
            Assert.Equal(3, config.items.Count);
            Assert.Equal("2", config["a"]);
            Assert.Equal("b=c", config["c"]);
            Assert.Equal(2, config.getInt("a"));
            Assert.Equal(0, config.getInt("b"));

            config["b"] = "3";
            config["d"] = "4";
            Assert.True(config.save(null));
            Assert.Equal("a=2\r\nb=3\r\nc=b=c\r\nd=4\r\n", File.ReadAllText(file));

            SoftConfig again = new SoftConfig();
            Assert.True(again.load(file));
            Assert.Equal(3, again.getInt("b"));
            Assert.Equal("4", again["d"]);
        }

        [Fact]
        public void LoadOfMissingFileGivesFalseAndEmptyConfig()
        {
            SoftConfig config = new SoftConfig();
            config["a"] = "1";

            Assert.False(config.load(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())));
            Assert.Equal(0, config.items.Count);
        }
    }
}
