/*
 * Plain data holder for license details, such as key, machine, user, type, version, platforms and
 * ten custom fields. Start and end dates each appear in three forms: tick text, a DateTime and a
 * display string. It has no logic or validation.
 */
using System;

namespace BCFLicenseManager
{
    public class ModelLicenseFile
    {
        public String LicenseKey;
        public String MachineName;
        public String UserName;
        /// <summary>
        /// The tick strings, DateTime fields and display strings are separate fields; nothing here
        /// keeps them consistent.
        /// </summary>
        public String ActivationStartDateTicks;
        public DateTime ActivationStartDate;
        public String ActivationStartDateString;
        public String ActivationEndDateTicks;
        public DateTime ActivationEndDate;
        public String ActivationEndDateString;
        public String LicenseType;
        public String BCFManagerVersion;
        public String SupportedPlatforms;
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
    }
}
