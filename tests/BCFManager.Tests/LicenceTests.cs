/*
 * Checks that the licence client reports nothing when no service answers: the connection test
 * fails, no licence comes back, the controller records a lost binding, and a product activation
 * stays inactive with no user email. The constructor sets the service address before each test.
 */
using System.Net;
using System.Net.Sockets;
using BCFLicenseManager;
using Xunit;

namespace BCFManager.Tests
{
    // No licence server here: the service address is set to a closed port on 127.0.0.1.
    public class LicenceTests
    {
        public LicenceTests()
        {
            // Binding to port 0 lets the OS pick a free loopback port; stopping the listener at
            // once leaves that port closed, so calls to it are refused rather than answered.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            BCFLicenseManager.Properties.Settings.Default["BCFLicenseServiceURL"] = "http://127.0.0.1:" + port + "/BCFLicenseService.svc";
        }

        [Fact]
        public void ServiceCallWithoutServerFindsNoConnectionAndNoLicence()
        {
            ControllerServiceCall call = new ControllerServiceCall();
            Assert.False(call.TestConnection());
            Assert.Null(call.GetLicense(new ModelLicenseOnServer { LicenseKey = "K" }));
            Assert.Equal(Controller.LSCODE_ERR_BindingLost, Controller.LICENSE_STATUS_CODE);
        }

        [Fact]
        public void ProductWithoutServerIsNotActivated()
        {
            ProductActivation activation = new ProductActivation("", "1.0", "en");
            Assert.False(activation.IsActivated);
            Assert.Null(activation.UserEmail);
        }
    }
}
