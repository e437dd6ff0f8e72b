using System.Text;
using EvnoLix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class CryptoTests
    {
        [Fact]
        public void AesRoundTripsAndRejectsWhatIsNotHex()
        {
            var cipher = Crypto.AESEncrypt256("pipe-name");
            Assert.Matches("^[0-9a-f]+$", cipher);
            Assert.Equal("pipe-name", Crypto.AESDecrypt256(cipher));
            Assert.Equal(string.Empty, Crypto.AESDecrypt256("not hex"));
        }

        [Fact]
        public void Base64RoundTripsAndKeepsEmptyEmpty()
        {
            Assert.Equal("some text", Crypto.Base64Decoding(Crypto.Base64Encoding("some text")));
            Assert.Equal(string.Empty, Crypto.Base64Encoding(string.Empty));
            Assert.Equal(string.Empty, Crypto.Base64Decoding(string.Empty));
        }
    }

    public class EvsanixConfigTests
    {
        [Fact]
        public void ToolbarVisibilityIsStoredReversed()
        {
            Assert.True(Config.SetRemoteToolbarVisiable(true));
            Assert.True(Config.GetRemoteToolbarVisible());
            var stored = new StringBuilder(16);
            Config.GetPrivateProfileString(ba.bj.E(), ba.bj.e(), string.Empty, stored, stored.Capacity, ConfigFile());
            Assert.Equal("0", stored.ToString());

            Config.SetRemoteToolbarVisiable(false);
            Assert.False(Config.GetRemoteToolbarVisible());
        }

        [Fact]
        public void FpsAndResolutionStoreTheEnumValueOrTheCustomValue()
        {
            Assert.True(Config.SetFPS(Define.EvsanixUseConfig.Client, 60));
            Assert.Equal((int)Define.EvsanixUseConfig.Client, Config.GetFPS());
            Config.SetFPS(Define.EvsanixUseConfig.Custom, 60);
            Assert.Equal(60, Config.GetFPS());

            Assert.True(Config.SetResolution(Define.EvsanixUseConfig.KeepHost, 1080));
            Assert.Equal((int)Define.EvsanixUseConfig.KeepHost, Config.GetResolution());
            Config.SetResolution(Define.EvsanixUseConfig.Custom, 1080);
            Assert.Equal(1080, Config.GetResolution());
        }

        [Fact]
        public void HostNameIsReadForTheDeviceWrittenToTheFile()
        {
            Config.WritePrivateProfileString(ba.bj.g(), string.Format(ba.bj.H(), "42"), "office-pc", ConfigFile());
            Assert.Equal("office-pc", Config.GetHostName("42"));
            Assert.Equal(string.Empty, Config.GetHostName("43"));
        }

        static string ConfigFile()
        {
            return System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), ba.bj.h());
        }
    }
}
