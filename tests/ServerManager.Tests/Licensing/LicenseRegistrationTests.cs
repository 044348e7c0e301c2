using System;
using System.IO;
using DalleTra;
using ZalroTro;
using Xunit;

namespace ServerManager.Tests.Licensing
{
  // Registering a licence key with the licence server (job: licensing), against a stand-in server
  // that turns every request down.
  [Collection(LicensingCollection.Name)]
  public class LicenseRegistrationTests
  {
    private static IxteRoException Register(string refusal, out RefusingLicenseServer server)
    {
      using (server = new RefusingLicenseServer(refusal))
        return Assert.Throws<IxteRoException>(() => DalleTra.Licensing.Register(
          "user@example.com", "ABCD-EFGH-IJKL-MNOP", "001A2B3C4D5E", "host", "127.0.0.1", Path.GetTempPath()));
    }

    [Fact]
    public void RefusedKeyReachesTheUserAsTheServersMessage()
    {
      string refusal = Errors.EnumToString(Err.InvalidEmailSerialNumber);
      IxteRoException ex = Register(refusal, out RefusingLicenseServer server);
      Assert.StartsWith("POST /LicenseApi/Register ", server.RequestLines[0]);
      Assert.Equal(Err.InvalidEmailSerialNumber, ex.ErrorCode);
      Assert.Equal(refusal, ex.Message);
    }

    [Fact]
    public void NodeLimitRefusalIsKnownByItsFilledInMessage()
    {
      string refusal = string.Format(Errors.EnumToString(Err.MaximumNodesAlreadyRegistered), 5, 6);
      IxteRoException ex = Register(refusal, out _);
      Assert.Equal(Err.MaximumNodesAlreadyRegistered, ex.ErrorCode);
      Assert.Contains("manage 5 nodes", ex.Message);
    }

    [Fact]
    public void UnsignedLicenceFileIsRejected()
    {
      string xml = "<root><ITALicense2>00</ITALicense2></root>";
      IxteRoException ex = Assert.Throws<IxteRoException>(() => XSigClient.GetLicense(xml));
      Assert.Equal(Err.InvalidSerialNumber, ex.ErrorCode);
    }
  }
}
