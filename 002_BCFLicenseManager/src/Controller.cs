/*
 * Global licence state: four status codes plus two mutable static fields, which ProductActivation
 * resets to not activated before each licence request and reads afterwards.
 */
using System;

namespace BCFLicenseManager
{
    // Status of the last licence-service call (ControllerServiceCall sets it).
    static class Controller
    {
        public const Int32 LSCODE_ACTIVATED = 1;
        public const Int32 LSCODE_ERR_UNACTIVATED = 2;
        public const Int32 LSCODE_ERR_BindingLost = 3;
        public const Int32 LSCODE_ERR_ClientSecurity = 4;

        public static Int32 LICENSE_STATUS_CODE = LSCODE_ERR_UNACTIVATED;
        public static String STATUS_MESSAGE = "";
    }
}
