/*
 * All-string license record used by ControllerServiceCall. It fills one instance, encrypts every
 * field into a second, and decrypts replies into a third, so dates and the active flag travel as
 * text.
 */
using System;

namespace BCFLicenseManager
{
    public class ModelLicenseOnServer
    {
        public String LicenseKey;
        public String UserName;
        public String MachineName;
        public String ActivationStartDate;
        public String ActivationEndDate;
        public String LastActivationDate;
        public String BCFManagerVersion;
        public String SupportedPlatforms;
        public String LicenseType;
        /// <summary>
        /// Stored as text like every other field; nothing shown parses it into a Boolean.
        /// </summary>
        public String IsActive;
        public String CustomField01;
        public String CustomField02;
        public String CustomField03;
        public String CustomField04;
        public String CustomField05;
        public String CustomField06;
        public String CustomField07;
        public String CustomField08;
        public String CustomField09;
        public String CustomField10;
        public String ClientCurrentDate;
    }
}
