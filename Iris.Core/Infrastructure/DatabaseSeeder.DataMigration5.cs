/*
 * Upserts the system setting for the definition service URL from app settings, then calls
 * UpdateRelease. The file also holds a nested helper that builds a one-line operating system
 * description. The helper first asks WMI for the Win32_OperatingSystem caption, service pack and
 * architecture, and swallows any failure. It then falls back to Environment-based legacy lookups
 * for whichever of version or bit count is still unknown, and appends the runtime OS version
 * number.
 */
using System;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Management;
using Iris.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Belrelin.Core.Model;
using System.Text.RegularExpressions;
using static Iris.Core.Model.CustomSettings;

namespace Iris.Core.Infrastructure
{
    public sealed partial class DatabaseSeeder : IDatabaseSeeder
    {
        private void DataMigration5(DatabaseContext context)
        {
            // AddOrUpdate keys on Name, so an existing row with that name has its Value replaced
            // instead of a second row being added. The name is the string form of
            // DefinitionServiceUrl, the same key used to read the app setting.
            context.Set<SystemSetting>().AddOrUpdate(
                m => m.Name,
                new SystemSetting
                {
                    Name = DefinitionServiceUrl.ToString(),
                    Value = _appSettings.GetValue<string>(DefinitionServiceUrl)
                }
            );

            UpdateRelease(context);
        }


        private static class OsVersion
        {
            /// <summary>
            /// Returns the version text, the bit count in parentheses, then
            /// Environment.OSVersion.Version; for example a caption with ServicePackMajorVersion 1
            /// and an OSArchitecture of "64-bit" gives the cleaned caption, " Service Pack 1
            /// (64-bit) " and the version number.
            /// </summary>
            internal static string getOSInfo()
            {
                //Get Operating system information.
                ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM  Win32_OperatingSystem");
                // An empty string and 0 mark "not found yet"; they are checked after the query to
                // decide whether the legacy fallbacks run.
                string sOSVer = "";
                int iOSBit = 0;

                try
                {
                    // Each returned object overwrites the version and bit count, so with several
                    // results the last one with a caption wins. Any exception from the query or
                    // the loop ends it and keeps whatever was already set.
                    foreach (ManagementObject mo in mos.Get())
                    {

                        object sCaption = mo.GetPropertyValue("Caption");
                        if (sCaption != null)
                        {
                            // For example "Microsoft® Windows® 7 Professional" becomes "Microsoft
                            // Windows 7 Professional".
                            sOSVer = Regex.Replace(sCaption.ToString(), @"[^A-Za-z0-9 ]", "").Trim(); //Remove all non-alphanumeric characters
                            if (!string.IsNullOrEmpty(sOSVer)) //Get service pack legacy if current service pack is 0
                            {
                                object oServPack = null;
                                try
                                {
                                    oServPack = mo.GetPropertyValue("ServicePackMajorVersion");
                                    // A service pack that is missing or reported as 0 is treated
                                    // as none from WMI, so the Environment service pack text is
                                    // appended instead, which may itself be empty.
                                    if (oServPack != null && oServPack.ToString() != "0")
                                    {
                                        sOSVer += " Service Pack " + oServPack.ToString();
                                    }
                                    else
                                    {
                                        sOSVer += getOSServicePackLegacy();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    sOSVer += getOSServicePackLegacy();
                                }
                            }

                            object oOSArch = null;
                            try
                            {
                                oOSArch = mo.GetPropertyValue("OSArchitecture");
                                if (oOSArch != null)
                                {
                                    // Any architecture text containing 64 counts as 64-bit; any
                                    // other non-null value counts as 32-bit.
                                    iOSBit = oOSArch.ToString().Contains("64") ? 64 : 32;
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        }//if not null
                    }
                }
                catch (Exception ex)
                {
                    //do nothing.
                }

                //If OS version is not yet obtained, we call the legacy call to get the OS 
                if (sOSVer == "")
                {
                    // getOSLegacy returns an empty string for platforms or versions it does not
                    // map, and the final text then begins with the bit-count part.
                    sOSVer = getOSLegacy();
                }

                //If OS Architecture is not yet obtained, we call the legacy call to get the OS architecture
                if (iOSBit == 0)
                {
                    iOSBit = getOSArchitectureLegacy();
                }

                //return OS version and architecture
                return sOSVer + " (" + iOSBit + "-bit) " + Environment.OSVersion.Version;
            }

            /// <summary>
            /// Maps Environment.OSVersion to a Windows name: Win32Windows by minor version (0, 10,
            /// 90) and Win32NT by major version, with majors 5 and 6 split on minor 0 versus any
            /// other minor. Unmatched cases return an empty string with no service pack suffix.
            /// </summary>
            private static string getOSLegacy()
            {
                OperatingSystem os = Environment.OSVersion;
                Version vs = os.Version;
                string sRet = "";

                if (os.Platform == PlatformID.Win32Windows)
                {
                    switch (vs.Minor)
                    {
                        case 0:
                            sRet = "95";
                            break;
                        case 10:
                            if (vs.Revision.ToString() == "2222A")
                            {
                                sRet = "98SE";
                            }
                            else
                            {
                                sRet = "98";
                            }
                            break;
                        case 90:
                            sRet = "Me";
                            break;
                    }
                }
                else if (os.Platform == PlatformID.Win32NT)
                {
                    switch (vs.Major)
                    {
                        case 3:
                            sRet = "NT 3.51";
                            break;
                        case 4:
                            sRet = "NT 4.0";
                            break;
                        case 5:
                            if (vs.Minor == 0)
                            {
                                sRet = "2000";
                            }
                            else
                            {
                                sRet = "XP";
                            }
                            break;
                        case 6:
                            if (vs.Minor == 0)
                            {
                                sRet = "Vista";
                            }
                            else
                            {
                                sRet = "7";
                            }
                            break;
                    }
                }

                if (sRet != "")
                {
                    sRet = "Microsoft Windows " + sRet + getOSServicePackLegacy();
                }

                return sRet;
            }

            /// <summary>
            /// Returns the Environment service pack text with a leading space so it can be appended
            /// directly, or an empty string when it is null, empty or a single space.
            /// </summary>
            private static string getOSServicePackLegacy()
            {
                string sServPack = Environment.OSVersion.ServicePack;
                if (sServPack != null && sServPack.ToString() != "" && sServPack.ToString() != " ")
                {
                    return " " + sServPack.ToString();
                }
                else
                {
                    return "";
                }
            }

            private static int getOSArchitectureLegacy()
            {
                string sOSArch = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
                // Only the first three characters are compared, ignoring case, so "AMD64" gives 64
                // and "x86" or "X86" gives 32. A missing or empty variable also gives 32.
                if (!String.IsNullOrEmpty(sOSArch) && String.Compare(sOSArch, 0, "x86", 0, 3, true) != 0) //PROCESSOR_ARCHITECTURE first string should be x86
                {
                    return 64;
                }
                else
                {
                    return 32;
                }
            }
        }
    }
}
